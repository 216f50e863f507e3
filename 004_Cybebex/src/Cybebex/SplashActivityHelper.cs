using System;
using System.Linq;
using Android.Graphics;
using Android.Telephony;
using System.Threading;
using System.Net.NetworkInformation;
using System.Windows;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Locations;
using Android.Content.Res;
using Android.Bluetooth;
using Android.Telephony.Gsm;
using Android.Telephony.Cdma;
using Android.Net;
using Android.Provider;

using GartaTec;
using TeltaLix;
using AlleDor;
using Android.OS.Storage;
using Android.Media.Session;

namespace Cybebex
{
    /// <summary>
    /// Static helper that drives the splash screen. All state is static, so the latest OnCreate
    /// replaces the activity, views and launch data for every method here.
    /// </summary>
    public static class SplashActivityHelper
    {
        static TextView textView1;
        static TextView textView2;
        static ProgressBar _progressbar;
        static ImageView resellerpic;
        static ImageView mlogo;
        static LinearLayout appentry;
        static TextView textViewCopyright;
        static TextView textViewCopyright2;
        static TextView textViewCybebexLink;
        static TextView textViewPrivacyPolicy;
        static TextView textViewSeparator;
        static TextView textViewTermsOfUse;

        static Activity activity;
        public static System.Type splashactivityType;
        public static bool lookupincomingcaller;
        public static string Incomincallname;
        public static string Incomincallnumber;
        public static string Incomincalluserid;

        public static Type mainactivityType;
        public static Type registeractivityType;

        static int clicks = 0; //DEBUG

        private static string errmsg = "";

        private static bool startupcmd = false;
        private static string startupcommand = string.Empty;

        public static void OnCreate(Activity _activity, Type _mainactivityType, Type _registeractivityType, Type _splashactivityType)
        {
            ConfClass.osid = 5;
            mainactivityType = _mainactivityType;
            activity = _activity;
            splashactivityType = _splashactivityType;
            registeractivityType = _registeractivityType;

            Logging.WriteLogEntry("SplashActivity OnCreate", 0, true);

            AppSettings.Osversion = 5;

            bool justshow = false;
            bool whitetext = true;

            SetHelperResources(activity);

            if (Intent.ActionView.Equals(activity.Intent.Action))
            {
                var uri = activity.Intent.Data;
                if (activity.Intent.Scheme != null && activity.Intent.Scheme.Equals("cybebex"))
                {
                    startupcmd = true;
                    startupcommand = activity.Intent.Data.LastPathSegment;
                }
            }

            activity.RequestedOrientation = ScreenOrientation.SensorPortrait;
            // Android requires window features to be requested before any content is set. Keep
            // this call ahead of SetContentView.
            activity.RequestWindowFeature(WindowFeatures.NoTitle);
            activity.Window.SetFlags(WindowManagerFlags.Fullscreen, WindowManagerFlags.Fullscreen);
            // When the theme call returns false the text is not white, and the inverted logo
            // "mlogo_inv" is used below.
            if (!LayoutHelper.SetSplashContextTheme(activity, "Theme.SplashLight", "Theme.Splash"))
            {
                whitetext = false;
            }

            activity.SetContentView(CybebexRes.getResId("SplashScreen", activity, CybebexRes.ResourceTypes.layout));
            textView1 = activity.FindViewById<TextView>(CybebexRes.getResId("textView1", activity, CybebexRes.ResourceTypes.id));
            textView2 = activity.FindViewById<TextView>(CybebexRes.getResId("textView2", activity, CybebexRes.ResourceTypes.id));
            textViewCopyright = activity.FindViewById<TextView>(CybebexRes.getResId("textViewCopyright", activity, CybebexRes.ResourceTypes.id));
            textViewCopyright2 = activity.FindViewById<TextView>(CybebexRes.getResId("textViewCopyright2", activity, CybebexRes.ResourceTypes.id));
            textViewCybebexLink = activity.FindViewById<TextView>(CybebexRes.getResId("textViewCybebexLink", activity, CybebexRes.ResourceTypes.id));
            textViewPrivacyPolicy = activity.FindViewById<TextView>(CybebexRes.getResId("textViewPrivacyPolicy", activity, CybebexRes.ResourceTypes.id));
            textViewSeparator = activity.FindViewById<TextView>(CybebexRes.getResId("textViewSeparator", activity, CybebexRes.ResourceTypes.id));
            textViewTermsOfUse = activity.FindViewById<TextView>(CybebexRes.getResId("textViewTermsOfUse", activity, CybebexRes.ResourceTypes.id));
            mlogo = activity.FindViewById<ImageView>(CybebexRes.getResId("mlogopic", activity, CybebexRes.ResourceTypes.id));
            _progressbar = activity.FindViewById<ProgressBar>(CybebexRes.getResId("progressBar1", activity, CybebexRes.ResourceTypes.id));

            // Defaults for the loading case: legal texts and links hidden, progress shown. The
            // justshow branch reverses this.
            textViewCopyright.Visibility = ViewStates.Gone;
            textViewCopyright2.Visibility = ViewStates.Gone;
            textViewCybebexLink.Visibility = ViewStates.Gone;
            textViewPrivacyPolicy.Visibility = ViewStates.Gone;
            textViewSeparator.Visibility = ViewStates.Gone;
            textViewTermsOfUse.Visibility = ViewStates.Gone;
            _progressbar.Visibility = ViewStates.Visible;

            if (whitetext)
            {
                mlogo.SetImageResource(CybebexRes.getResId("mlogo", activity, CybebexRes.ResourceTypes.drawable));
            }
            else
            {
                mlogo.SetImageResource(CybebexRes.getResId("mlogo_inv", activity, CybebexRes.ResourceTypes.drawable));
            }
            textViewCopyright.SetTextColor(LayoutHelper.GetColor(ColorTypes.TextColor));
            textViewCopyright2.SetTextColor(LayoutHelper.GetColor(ColorTypes.TextColor));
            textViewCybebexLink.SetTextColor(LayoutHelper.GetColor(ColorTypes.TextColor));
            textViewPrivacyPolicy.SetTextColor(LayoutHelper.GetColor(ColorTypes.TextColor));
            textViewSeparator.SetTextColor(LayoutHelper.GetColor(ColorTypes.TextColor));
            textViewTermsOfUse.SetTextColor(LayoutHelper.GetColor(ColorTypes.TextColor));
            textView1.SetTextColor(LayoutHelper.GetColor(ColorTypes.TextColor));
            textView2.SetTextColor(LayoutHelper.GetColor(ColorTypes.TextColor));



            // Any non-blank value of the extra switches to display-only mode. In that mode nothing
            // is loaded or downloaded and no activity is started.
            var ardata = activity.Intent.GetStringExtra("justshow");
            if (!string.IsNullOrWhiteSpace(ardata))
            {
                Logging.WriteLogEntry("SplashActivity justdoshow", 0, true);
                justshow = true;
            }

            var incomincallname = activity.Intent.GetStringExtra("incomincallname"); 
            var incomincallnumber = activity.Intent.GetStringExtra("incomincallnumber"); 
            var incomincalluserid = activity.Intent.GetStringExtra("incomincalluserid");
            // Lookup is on when at least one of the three extras is non-blank. It is off only when
            // all three are null, empty or whitespace.
            if (!(string.IsNullOrWhiteSpace(incomincallname) && string.IsNullOrWhiteSpace(incomincallnumber) && string.IsNullOrWhiteSpace(incomincalluserid)))
            {
                lookupincomingcaller = true;
                // All three are cleared before copying, so values from an earlier launch never
                // survive. A blank extra leaves its field null.
                Incomincallname = Incomincallnumber = Incomincalluserid = null;
                if (!string.IsNullOrWhiteSpace(incomincallname))
                {
                    Incomincallname = incomincallname;
                }
                if (!string.IsNullOrWhiteSpace(incomincallnumber))
                {
                    Incomincallnumber = incomincallnumber;
                }
                if (!string.IsNullOrWhiteSpace(incomincalluserid))
                {
                    Incomincalluserid = incomincalluserid;
                }
            }
            else
            {
                lookupincomingcaller = false;
            }

            // Display-only mode shows the legal links and hides the progress bar. Each link opens
            // its page through LayoutHelper.ShowWebPage.
            if (justshow == true)
            {
                textViewCopyright.Visibility = ViewStates.Visible;
                textViewCopyright2.Visibility = ViewStates.Visible;
                textViewCybebexLink.Visibility = ViewStates.Visible;
                textViewPrivacyPolicy.Visibility = ViewStates.Visible;
                textViewSeparator.Visibility = ViewStates.Visible;
                textViewTermsOfUse.Visibility = ViewStates.Visible;

                _progressbar.Visibility = ViewStates.Gone;

                textViewCybebexLink.TextFormatted = Android.Text.Html.FromHtml("<a href='www.cybebex.example'>www.cybebex.example</a>");
                textViewCybebexLink.Clickable = true;
                textViewCybebexLink.Click += (sender, e) =>
                {
                    LayoutHelper.ShowWebPage("http://www.cybebex.example", "Cybebex", "mlogo");
                    return;
                };

                textViewPrivacyPolicy.TextFormatted = Android.Text.Html.FromHtml("<a href='http://www.cybebex.example/privacy-policy'>Privacy Policy</a>");
                textViewPrivacyPolicy.Clickable = true;
                textViewPrivacyPolicy.Click += (sender, e) =>
                {
                    LayoutHelper.ShowWebPage("http://www.cybebex.example/privacy-policy", "Privacy Policy", "mlogo");
                    return;
                };

                textViewTermsOfUse.Text = "Terms of Use";
                textViewTermsOfUse.TextFormatted = Android.Text.Html.FromHtml("<a href='www.cybebex.example/eula'>Terms of Use</a>");
                textViewTermsOfUse.Clickable = true;
                textViewTermsOfUse.Click += (sender, e) =>
                {
                    LayoutHelper.ShowWebPage("http://www.cybebex.example/eula", "Terms of Use", "mlogo");
                    return;
                };
            }

            if (justshow != true)
            {
                Logging.WriteLogEntry("SplashActivity not justdoshow", 0, true);
                // The tap counter restarts on every launch, so taps from an earlier splash do not
                // count.
                clicks = 0;

                try
                {
                    AndroidHelpers.Init(activity, CybebexRes.getResId("user", activity, CybebexRes.ResourceTypes.drawable), CybebexRes.getResId("appicon", activity, CybebexRes.ResourceTypes.drawable));
                }
                catch (Exception)
                {

                }
                // The handler is removed before it is added. The event is static and OnCreate can
                // run more than once, so this keeps exactly one subscription.
                Logging.LoggingSendCallback -= SendLogdata;
                Logging.LoggingSendCallback += SendLogdata;

                CheckResellerData();
                // The bar is made determinate from 0 to 100 so ProgressCallBack can drive it.
                _progressbar.Max = 100;

                _progressbar.Progress = 0;
                _progressbar.Indeterminate = false;

                // Every fourth tap on the progress bar toggles the debug settings through
                // SetDebugData. The counter returns to 0 at that point, so each further group of
                // four toggles again.
                _progressbar.Click += (sender, e) =>
                {
                    clicks++;
                    if (clicks == 4)
                    {
                        clicks = 0;
                        SetDebugData("192.168.1.92", 32725);
                    }
                };

                // A long press switches debug mode on. Nothing in this class switches it off.
                _progressbar.LongClick += (sender, e) =>
                {
                    ConfClass.debugmode = true;
                    MessageBox.Show(activity, "Debug is now on");
                };

                textView1.Text = "cybebex";
                textView2.Text = "Initializing";

                // Same remove-then-add pattern, so SetResellerData is attached only once however
                // many times OnCreate runs.
                ConfClass.onResellerData -= SetResellerData;
                ConfClass.onResellerData += SetResellerData;
                ConfClass.onProgramName += (string programname, string programnamelong) =>
                {
                    activity.RunOnUiThread(() =>
                    {
                        textView1.Text = programname;
                        textView2.Text = programnamelong;
                    });
                };

                string packageName = activity.ApplicationContext.PackageName;
                string version = activity.ApplicationContext.PackageManager.GetPackageInfo(packageName, 0).VersionName;
                string buildnumber = activity.ApplicationContext.PackageManager.GetPackageInfo(packageName, 0).VersionCode.ToString();
                // The SDK level is URL-encoded once and passed to both StartLoadingData and
                // GetDownloadURL.
                string osversion = IpEvvorio.URLEncode(Android.OS.Build.VERSION.SdkInt.ToString());
                
                // A false result is treated as "not installed", so configuration is downloaded.
                // Otherwise initialization runs directly from the existing data.
                var retdata = ConfClass.StartLoadingData(5, version, buildnumber, osversion);
                if (!retdata)
                {
                    Logging.WriteLogEntry("SplashActivity Is not installed download..", 0, true);

                    StringResources.LoadLocalStrings();

                    var url = activity.Intent.GetStringExtra("url");
                    Logging.WriteLogEntry("SplashActivity url: " + url, 0, true);
                    // A url passed in the intent overrides the computed download URL. A download
                    // URL is built only when the extra is null or empty, so a whitespace-only
                    // value is used as is.
                    if (url == null || url == "")
                    {
                        GartaTec.DemoDownloadDataImages.DtmfImageId = CybebexRes.getResId("whiteMex", activity, CybebexRes.ResourceTypes.drawable);
                        GartaTec.DemoDownloadDataImages.McbImageId = CybebexRes.getResId("GreenMex", activity, CybebexRes.ResourceTypes.drawable);
                        int applicationtype = 5;
                        
                        // BlackBerry devices request application type 7 instead of 5.
                        if (DeviceData.IsBlackberry)
                        {
                            applicationtype = 7;
                        }
                        url = GartaTec.DownLoad.GetDownloadURL(
                            applicationtype,
                            DeviceData.IMEI(activity),
                            DeviceData.Manufacturer(activity),
                            DeviceData.Model(activity),
                            TeltaLix.ClientVersions.REL_2_0,
                            StringExtensions.ToInt(Android.OS.Build.VERSION.SdkInt.ToString()),
                            1, 0, 0, 0,
                            CybebexAppInfo.AppId,
                            0,
                            version,
                            buildnumber, osversion);
                        Logging.WriteLogEntry("Stringresources GetDownloadURL : " + url, 0, true);
                    }

                    textView2.Text = "Downloading configuration";
                    DownLoadConfig(url);
                }
                else
                {
                    // errmsg is filled by StartInitialize when it fails and is then shown in a
                    // message box.
                    if (ConfClass.StartInitialize(ref errmsg, 5, true))
                    {
                        // The main activity is started from a pool worker after a 100 ms pause,
                        // then posted back to the UI thread.
                        MThreadPool.QueueUserWorkItem(() =>
                            {
                                Thread.Sleep(100);
                                MRunOnUiThread.Run(activity, () =>
                                    {

                                        var intent = new Intent(activity, mainactivityType);
                                        if (startupcmd)
                                        {
                                            intent.PutExtra("startupcommand", startupcommand);
                                        }
                                        if (lookupincomingcaller)
                                        {
                                            if (!string.IsNullOrWhiteSpace(Incomincallname))
                                            {
                                                intent.PutExtra("incomincallname", Incomincallname);
                                            }
                                            if (!string.IsNullOrWhiteSpace(Incomincallnumber))
                                            {
                                                intent.PutExtra("incomincallnumber", Incomincallnumber);
                                            }
                                            if (!string.IsNullOrWhiteSpace(Incomincalluserid))
                                            {
                                                intent.PutExtra("incomincalluserid", Incomincalluserid);
                                            }
                                        }
                                        activity.StartActivity(intent);
                                    }, "");
                            }, "SplashActivity StartUpCommand", 50000);
                    }
                    else
                    {
                        MRunOnUiThread.Run(activity, () =>
                        {
                            MessageBox.Show(activity, errmsg);
                            if (_progressbar != null)
                            {
                                _progressbar.Activated = false;
                                _progressbar.Visibility = ViewStates.Gone;
                            }
                        }, "SplashActivity Close _progressbar");
                    }
                }
            }
            else
            {
                // Display-only mode takes its labels from the loaded configuration and shows
                // reseller data if installed.
                textView1.Text = ConfClass.GetConfString("CLIENT");
                textView2.Text = ConfClass.GetConfString("CLIENTLONG");
                CheckResellerData();
            }
        }

        /// <summary>
        /// If the app is installed, the reseller picture replaces the progress bar. uithread is
        /// false because OnCreate already runs on the UI thread.
        /// </summary>
        static void CheckResellerData()
        {
            resellerpic = activity.FindViewById<ImageView>(CybebexRes.getResId("resellerpic", activity, CybebexRes.ResourceTypes.id));
            appentry = activity.FindViewById<LinearLayout>(CybebexRes.getResId("appentry", activity, CybebexRes.ResourceTypes.id));

            if (ConfClass.IsInstalled(5))
            {
                resellerpic.Visibility = ViewStates.Visible;
                _progressbar.Visibility = ViewStates.Gone;
                doResellerData(StringExtensions.GetConfString("SPLASHSPIC"), StringExtensions.GetConfString("RESELLERCOMPANY"), false);
            }
            else
            {
                resellerpic.Visibility = ViewStates.Gone;
                _progressbar.Visibility = ViewStates.Visible;
            }
        }

        public static void OnResume()
        {
        }
        public static void OnPause()
        {
        }
        /// <summary>
        /// The log callback is removed here and added again by the next OnCreate that takes the
        /// loading path.
        /// </summary>
        public static void OnStop()
        {
            Logging.LoggingSendCallback -= SendLogdata;
        }


        #region HelperResources

        /// <summary>
        /// Resource ids are resolved by name at run time and stored in static fields of other
        /// classes. This runs early in OnCreate, before the splash layout is set, so those classes
        /// hold valid ids before use. Several fields share the same drawable, such as "user",
        /// "call" and "position".
        /// </summary>
        public static void SetHelperResources(Context context)
        {
            ColleguePopup.res_row_selectorc_trans = CybebexRes.getResId("row_selectorc_trans", context, CybebexRes.ResourceTypes.drawable);
            ColleguePopup.fragmentContainer = CybebexRes.getResId("fragmentContainer", context, CybebexRes.ResourceTypes.id);
            ColleguePopup.colleguepopup = CybebexRes.getResId("colleguepopup", context, CybebexRes.ResourceTypes.layout);
            ColleguePopup.info = CybebexRes.getResId("info", context, CybebexRes.ResourceTypes.drawable);
            ColleguePopup.favoritestarborder = CybebexRes.getResId("favoritestarborder", context, CybebexRes.ResourceTypes.drawable);
            ColleguePopup.transfercall = CybebexRes.getResId("transfer", context, CybebexRes.ResourceTypes.drawable);
            ColleguePopup.favoritestar = CybebexRes.getResId("favoritestar", context, CybebexRes.ResourceTypes.drawable);
            ColleguePopup.chatbubbles = CybebexRes.getResId("chatbubbles", context, CybebexRes.ResourceTypes.drawable);
            ColleguePopup.email = CybebexRes.getResId("email", context, CybebexRes.ResourceTypes.drawable);
            ColleguePopup.shareContact = CybebexRes.getResId("shareContact", context, CybebexRes.ResourceTypes.drawable);
            ColleguePopup.position = CybebexRes.getResId("position", context, CybebexRes.ResourceTypes.drawable);
            ColleguePopup.exit = CybebexRes.getResId("exit2_64", context, CybebexRes.ResourceTypes.drawable);
            ColleguePopup.deskphoneincomingcallsource = CybebexRes.getResId("deskphoneincomingcallsource", context, CybebexRes.ResourceTypes.drawable);
            ColleguePopup.call = CybebexRes.getResId("call", context, CybebexRes.ResourceTypes.drawable);
            ColleguePopup.pin = CybebexRes.getResId("pin", context, CybebexRes.ResourceTypes.drawable);
            // the message popup's item slots (MessagePopup.AddItem), the grid of the colleguepopup layout
            ColleguePopup.res_image1 = CybebexRes.getResId("but_0_0", context, CybebexRes.ResourceTypes.id);
            ColleguePopup.res_text1 = CybebexRes.getResId("text_0_0", context, CybebexRes.ResourceTypes.id);
            ColleguePopup.res_image2 = CybebexRes.getResId("but_0_1", context, CybebexRes.ResourceTypes.id);
            ColleguePopup.res_text2 = CybebexRes.getResId("text_0_1", context, CybebexRes.ResourceTypes.id);
            ColleguePopup.res_image3 = CybebexRes.getResId("but_0_2", context, CybebexRes.ResourceTypes.id);
            ColleguePopup.res_text3 = CybebexRes.getResId("text_0_2", context, CybebexRes.ResourceTypes.id);
            ColleguePopup.res_image4 = CybebexRes.getResId("but_1_0", context, CybebexRes.ResourceTypes.id);
            ColleguePopup.res_text4 = CybebexRes.getResId("text_1_0", context, CybebexRes.ResourceTypes.id);
            ColleguePopup.res_image5 = CybebexRes.getResId("but_1_1", context, CybebexRes.ResourceTypes.id);
            ColleguePopup.res_text5 = CybebexRes.getResId("text_1_1", context, CybebexRes.ResourceTypes.id);
            ColleguePopup.res_image6 = CybebexRes.getResId("but_1_2", context, CybebexRes.ResourceTypes.id);
            ColleguePopup.res_text6 = CybebexRes.getResId("text_1_2", context, CybebexRes.ResourceTypes.id);
            ColleguePopup.res_image7 = CybebexRes.getResId("but_2_0", context, CybebexRes.ResourceTypes.id);
            ColleguePopup.res_text7 = CybebexRes.getResId("text_2_0", context, CybebexRes.ResourceTypes.id);
            ColleguePopup.res_image8 = CybebexRes.getResId("but_2_1", context, CybebexRes.ResourceTypes.id);
            ColleguePopup.res_text8 = CybebexRes.getResId("text_2_1", context, CybebexRes.ResourceTypes.id);
            ColleguePopup.res_image9 = CybebexRes.getResId("but_2_2", context, CybebexRes.ResourceTypes.id);
            ColleguePopup.res_text9 = CybebexRes.getResId("text_2_2", context, CybebexRes.ResourceTypes.id);
            //MessageBox
            MessageBox.res_layout_question = CybebexRes.getResId("question", context, CybebexRes.ResourceTypes.layout);
            MessageBox.res_id_qbutton1 = CybebexRes.getResId("qbutton1", context, CybebexRes.ResourceTypes.id);
            MessageBox.res_id_qbutton2 = CybebexRes.getResId("qbutton2", context, CybebexRes.ResourceTypes.id);
            MessageBox.res_id_qcheckbox = CybebexRes.getResId("qcheckbox", context, CybebexRes.ResourceTypes.id);
            MessageBox.res_id_qtext = CybebexRes.getResId("qtext", context, CybebexRes.ResourceTypes.id);
            MessageBox.res_id_qheader = CybebexRes.getResId("qheader", context, CybebexRes.ResourceTypes.id);
            //FormItems
            FormItems.res_locprec = CybebexRes.getResId("position", context, CybebexRes.ResourceTypes.drawable);
            FormItems.res_sectile_overview = CybebexRes.getResId("user", context, CybebexRes.ResourceTypes.drawable);
            FormItems.res_sectile_dialextension = CybebexRes.getResId("call", context, CybebexRes.ResourceTypes.drawable);
            FormItems.res_sectile_chat = CybebexRes.getResId("user", context, CybebexRes.ResourceTypes.drawable);
            FormItems.res_sectile_dialmobile = CybebexRes.getResId("call", context, CybebexRes.ResourceTypes.drawable);
            FormItems.res_sectile_email = CybebexRes.getResId("user", context, CybebexRes.ResourceTypes.drawable);
            FormItems.res_sectile_position = CybebexRes.getResId("position", context, CybebexRes.ResourceTypes.drawable);
            FormItems.res_call = CybebexRes.getResId("call", context, CybebexRes.ResourceTypes.drawable);
            FormItems.res_group = CybebexRes.getResId("group", context, CybebexRes.ResourceTypes.drawable);
            FormItems.res_time =  CybebexRes.getResId("tillbakakl24", context, CybebexRes.ResourceTypes.drawable);
            FormItems.res_date = CybebexRes.getResId("tillbakaden24", context, CybebexRes.ResourceTypes.drawable);
            FormItems.res_egendef = CybebexRes.getResId("egendef", context, CybebexRes.ResourceTypes.drawable);
            FormItems.res_layout_ChatItemRow = CybebexRes.getResId("ChatItemRow", context, CybebexRes.ResourceTypes.layout);
            FormItems.res_chatitemdesc = CybebexRes.getResId("chatitemdesc", context, CybebexRes.ResourceTypes.id);
            FormItems.res_chatitemicon = CybebexRes.getResId("chatitemicon", context, CybebexRes.ResourceTypes.id);
            //LayoutHelper
            LayoutHelper.res_whiteline = CybebexRes.getResId("cybebex_white", context, CybebexRes.ResourceTypes.drawable);
            LayoutHelper.res_redline = CybebexRes.getResId("cybebex_red", context, CybebexRes.ResourceTypes.drawable);
            LayoutHelper.res_greenline = CybebexRes.getResId("cybebex_green", context, CybebexRes.ResourceTypes.drawable);
            LayoutHelper.res_blueline = CybebexRes.getResId("cybebex_blue", context, CybebexRes.ResourceTypes.drawable);
            LayoutHelper.res_yellowline = CybebexRes.getResId("cybebex_yellow", context, CybebexRes.ResourceTypes.drawable);
            LayoutHelper.res_user = CybebexRes.getResId("user", context, CybebexRes.ResourceTypes.drawable);
        }




        /// <summary>
        /// Both views are looked up on every call. A null picture hides the reseller image instead
        /// of showing an empty one.
        /// </summary>
        public static void DoSetResellerData(byte[] bytedata, string companyname, bool piconly = false)
        {
            resellerpic = activity.FindViewById<ImageView>(CybebexRes.getResId("resellerpic", activity, CybebexRes.ResourceTypes.id));
            appentry = activity.FindViewById<LinearLayout>(CybebexRes.getResId("appentry", activity, CybebexRes.ResourceTypes.id));

            resellerpic.Visibility = ViewStates.Visible;
            if (bytedata != null)
            {
                resellerpic.SetImageBitmap(BitmapHelpers.FromByteArray(bytedata));
            }
            else
            {
                resellerpic.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// The picture is loaded only when respic is non-blank; otherwise bytedata keeps the value
        /// passed in. A blank company name falls back to "cybebex".
        /// </summary>
        public static void CheckResellerData(string respic, ref byte[] bytedata, ref string companyname)
        {
            if (!string.IsNullOrWhiteSpace(respic))
            {
                AppSettings.GetResellerPicConfig(ref bytedata, respic, ref errmsg);
            }
            if (string.IsNullOrWhiteSpace(companyname))
            {
                companyname = "cybebex";
            }
        }


        /// <summary>
        /// With uithread true, the views are updated through RunOnUiThread. This is the path taken
        /// by the onResellerData event.
        /// </summary>
        public static void doResellerData(string respic, string companyname, bool uithread = true)
        {
            byte[] bytedata = null;
            CheckResellerData(respic, ref bytedata, ref companyname);

            if (uithread)
            {
                activity.RunOnUiThread(() =>
                {
                    DoSetResellerData(bytedata, companyname);
                });
                return;
            }
            DoSetResellerData(bytedata, companyname, true);
        }

        /// <summary>
        /// Handler for ConfClass.onResellerData. It always updates through the UI thread.
        /// </summary>
        public static void SetResellerData(string respic, string companyname)
        {
            doResellerData(respic, companyname);
        }

        /// <summary>
        /// This toggles. An empty debugip takes the given ip and licid. Any other value clears the
        /// ip and disables admin, while debuglicid keeps its value.
        /// </summary>
        public static void SetDebugData(string ip, int licid)
        {
            if (ConfClass.debugip.Equals(""))
            {
                ConfClass.debugip = ip; 
                ConfClass.debuglicid = licid;
                MessageBox.Show(activity, "Debug Ipadress is now " + ip);
            }
            else
            {
                ConfClass.debugip = "";
                ConfClass.adminenabled = false;
                MessageBox.Show(activity, "Debug Ipadress is now back to normal");
            }
        }
        #endregion HelperResources

        /// <summary>
        /// Forwards log data to IpEvvorio with the EXTURL setting and the device IMEI.
        /// </summary>
        public static void SendLogdata(string logdata, bool severeinthread, string who)
        {
            IpEvvorio.SendLogdata(logdata, ConfClass.GetConfString("EXTURL"), DeviceData.IMEI(activity), who);
        }




        #region DownloadHandling



        /// <summary>
        /// Exceptions raised while starting the download are logged and not rethrown. Results
        /// arrive only through the callbacks passed here.
        /// </summary>
        public static void DownLoadConfig(String url)
        {
            try
            {
                Logging.WriteLogEntry("SplashActivity DownLoadConfig : " + url, 0, true);

                GartaTec.DownLoad.DownloadData(
                    url,
                    GartaTec.DownLoad.folderPath,
                    DownloadLogCallBack,
                    ProgressCallBack,
                    ZipDownloaded,
                    DemoDownLoaded,
                    DownloadFailed);
            }
            catch (Exception ex)
            {
                Logging.WriteLogEntry(ex, "SplashActivity DownLoadConfig", 0, true);
            }
            return;
        }


        public static void DownloadLogCallBack(string logmessage)
        {
            Console.WriteLine(logmessage);
        }

        public static void ProgressCallBack(string message, float percentage)
        {
            Console.WriteLine(message + " " + percentage);
            // percentage is read as a fraction. 0.42 becomes 42, matching the Max of 100 set in
            // OnCreate.
            _progressbar.Progress = (int)(percentage * 100);
        }

        public static void ZipDownloaded(string folderPath, string filename)
        {
            Console.WriteLine(folderPath + " " + filename);

            Logging.WriteLogEntry("SplashActivity Zipdownloaded", 0, true);

            CybebexUnzip.UnZip(folderPath, filename);

            // The archive is extracted before StartInitialize runs. On failure errmsg holds the
            // text shown to the user.
            if (ConfClass.StartInitialize(ref errmsg, 5, true))
            {
                var intent = new Intent(activity, mainactivityType);
                if (startupcmd)
                {
                    intent.PutExtra("startupcommand", startupcommand);
                }
                if (lookupincomingcaller)
                {
                    if (!string.IsNullOrWhiteSpace(Incomincallname))
                    {
                        intent.PutExtra("incomincallname", Incomincallname);
                    }
                    if (!string.IsNullOrWhiteSpace(Incomincallnumber))
                    {
                        intent.PutExtra("incomincallnumber", Incomincallnumber);
                    }
                    if (!string.IsNullOrWhiteSpace(Incomincalluserid))
                    {
                        intent.PutExtra("incomincalluserid", Incomincalluserid);
                    }
                }

                // Only the activity start is posted to the UI thread; building the intent needs no
                // UI access.
                activity.RunOnUiThread(() =>
                {
                    activity.StartActivity(intent);
                });
                // Once the main activity is launched the splash stops forwarding log data, as
                // OnStop also does.
                Logging.LoggingSendCallback -= SendLogdata;
            }
            else
            {
                activity.RunOnUiThread(() =>
                {
                    MessageBox.Show(activity, errmsg);
                    if (_progressbar != null)
                    {
                        _progressbar.Activated = false;
                        _progressbar.Visibility = ViewStates.Gone;
                    }
                });
            }
        }


        public static void DemoDownLoaded(string[] downloaditems)
        {
            // A null list counts as failure. It is routed to DownloadFailed with retry false, so
            // the user sees an error box.
            if (downloaditems != null)
            {
                activity.RunOnUiThread(() =>
                {
                    var intent = new Intent(activity, registeractivityType);
                    // newreg is true only for exactly one item equal to "#". For ["#"] the extra
                    // is "1" and demorows becomes empty. For ["a","b","c"] the extra is "0" and
                    // demorows becomes ["b","c"], because the first item is always skipped.
                    var newreg = downloaditems != null && downloaditems.Length == 1 && downloaditems[0].Equals("#") ? true : false;
                    intent.PutExtra("newreg", newreg ? "1" : "0");
                    // demorows is a static handoff. It must be set before StartActivity so the
                    // registration activity finds it filled.
                    DemoDownLoadActivity.demorows = downloaditems.Skip(1).ToArray();
                    activity.StartActivity(intent);

                    // The registration path finishes the splash so the back button does not return
                    // to it.
                    activity.Finish();
                });
                return;
            }
            DownloadFailed("Download failed", false, "");
        }

        public static void DownloadFailed(string errortext, bool retry, string url)
        {
            Console.WriteLine(errortext);

            activity.RunOnUiThread(() =>
            {
                // On retry the download starts again with the url handed back by the downloader.
                // It is started from the UI thread.
                if (retry)
                {
                    DownLoadConfig(url);
                }
                else
                {
                    MessageBox.Show(activity, errortext, "Download error");
                }
            });
        }




        #endregion DownloadHandling



    }
}
