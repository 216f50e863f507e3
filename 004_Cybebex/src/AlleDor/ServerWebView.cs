/*
 * An activity that shows a server page in a WebView, configured entirely through static properties
 * that the caller sets before starting it. OnCreate takes URL, or, when URL is blank, decodes the
 * URL and post data from MData. It normalizes the URL, then either posts to it or loads it.
 * Afterwards it moves the URL into URLSave and clears URL and TitleHeader for the next start. The
 * options menu lets admins open URLSave in an external app and offers a transfer action during an
 * incoming call. URLs for which ConfClass.ShouldLeaveQikRuleWebView returns true close the
 * activity.
 */
using Android.App;
using Android.Content;
using Android.Webkit;
using Android.Widget;
using Android.OS;
using Android.Net;
using Android.Views;
using Android.Graphics.Drawables;
using System;
using Cybebex;
using TeltaLix;
using static TeltaLix.MobComm;
using GartaTec;
using Android.Runtime;
using Android.Content.PM;

namespace AlleDor
{
    [Activity(Label = "ServerWebView")]
    public class ServerWebView : Activity
    {
        /// <summary>
        /// Set by callers. It is cleared on destroy, and on resume whenever the user's dialing
        /// status is not 2. The transfer menu item depends on it.
        /// </summary>
        public static bool IncomingCall;

        IMenuItem adminurl;
        IMenuItem transfercall;
        WebView serverwebview;
        public static string TitleText { get; set; }
        public static string TitleHeader { get; set; }
        public static string URL { get; set; }
        public static string URLSave { get; set; }
        /// <summary>
        /// Used once as the action bar icon and then set to null, so later starts fall back to
        /// iconres.
        /// </summary>
        public static byte[] picdata = null;
        public static int iconres = 0;
        public const char Webview = 'r';
        public static string MData { get; set; }
        GartaTec.ClientMenu.menu m;
        /// <summary>
        /// UTF-8 post body built from MData. When it is non-null the page is posted instead of
        /// loaded.
        /// </summary>
        private byte[] postdatabytes = null;

        /// <summary>
        /// With loading true, the logo becomes the activityanim drawable. Otherwise picdata, if
        /// present, becomes the icon and is consumed; if not, iconres is set as the logo.
        /// </summary>
        public void Setlogo(bool loading)
        {
            int resourceid = 0;

            if (ActionBar != null)
            {
                if (!loading)
                {
                    if (picdata != null)
                    {
                        ActionBar.SetIcon(new BitmapDrawable(picdata.FromByteArray()));
                        picdata = null;
                    }
                    else
                    {
                        ActionBar.SetLogo(iconres);
                    }
                }
                else
                {
                    resourceid = CybebexRes.getResId("activityanim", AndroidHelpers.mainactivity, CybebexRes.ResourceTypes.drawable);
                }

                if (resourceid != 0)
                    ActionBar.SetLogo(resourceid);
                else
                    Logging.WriteLogEntry("Could not find connectionres " + resourceid, Logging.LogLevels.logINFORMATIONAL, true);
            }

        }

        protected override void OnResume()
        {
            base.OnResume();

            if (IncomingCall)
            {
                if (StringExtensions.ToInt(StatusDataHandler.myuserstatus.dialing) != 2)
                    ServerWebView.IncomingCall = false;
            }

        }

        protected override void OnDestroy()
        {
            IncomingCall = false;
            base.OnDestroy();
        }


        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            var item_id = item.ItemId;
            switch (item_id)
            {
                // Opens the last loaded URL in whatever app handles ACTION_VIEW for it. Nothing
                // happens when URLSave is blank.
                case 16:
                    if (!string.IsNullOrWhiteSpace(URLSave))
                    {
                        Android.Net.Uri uritogo = Android.Net.Uri.Parse(URLSave);
                        Intent intent = new Intent(Intent.ActionView, uritogo);
                        StartActivity(intent);
                    }

                    break;
                case 17:
                    {
                        // Runs the menu for mother status 24 only when it has at least one form
                        // item, then closes this view. Otherwise the view stays open.
                        var menustart = LoadMenu.GetMenuByMotherStat(24);
                        if (menustart != null && menustart.action != null && menustart.action.formitem != null && menustart.action.formitem.Length > 0)
                        {
                            LayoutHelper.ExecuteOneMenuItemWithForms(menustart);
                            Finish();
                        }

                    }
                    break;
            }
            // Handled and unhandled items alike return the base implementation's result.
            return base.OnOptionsItemSelected(item);
        }

        /// <summary>
        /// Earlier items are removed and added again on every prepare, so repeated prepares keep
        /// one of each.
        /// </summary>
        public override bool OnPrepareOptionsMenu(IMenu menu)
        {
            menu.RemoveItem(16);
            menu.RemoveItem(17);
            // Added items use group 3 and an order equal to their id.
            if (ConfClass.isadmin)
            {
                adminurl = menu.Add(3, 16, 16, "Open Url in Browser");
                adminurl.SetShowAsAction(ShowAsAction.IfRoom);
                adminurl.SetVisible(true);
                SetImage();
            }

            if (IncomingCall)
            {
                // The transfer item needs an incoming call, the TRANSFERSUPPORTED setting, and
                // mother status 24 enabled for the home tab.
                if (StringExtensions.GetConfBool("TRANSFERSUPPORTED") && ConfClass.MotherStatussEnabledForHomeTab(24))
                {
                    transfercall = menu.Add(3, 17, 17, "transferactivecall".translate());
                    transfercall.SetShowAsAction(ShowAsAction.Always);
                    transfercall.SetVisible(true);
                    int size = LayoutHelper.GetIconSize(1);
                    string imagename = "transfer";
                    transfercall.SetIcon(AndroidHelpers.resize(this, CybebexRes.GetImageView(imagename, this), size, size));
                }
            }
            return base.OnPrepareOptionsMenu(menu);
        }

        void SetImage()
        {
            int size = LayoutHelper.GetIconSize(1);
            string imagename = "play";
            adminurl.SetIcon(AndroidHelpers.resize(this, CybebexRes.GetImageView(imagename, this), size, size));
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            LayoutHelper.SetContextTheme(this, "AppThemeDay", "AppThemeNight");

            if (ActionBar != null)
            { 
                ActionBar.SetBackgroundDrawable(LayoutHelper.viewbackgrounddrawable);
            }

            SetContentView(CybebexRes.getResId("ServerWebView", this, CybebexRes.ResourceTypes.layout));

            serverwebview = FindViewById<WebView>(CybebexRes.getResId("serverwebview", this, CybebexRes.ResourceTypes.id));


            Setlogo(false);

            string post1="";
            URLSave = null;

            #region "first start"
            if (string.IsNullOrWhiteSpace(URL))
            {
                Logging.WriteLogEntry("ServerWebView OnCreate URL is blank, try to get from MData", Logging.LogLevels.logINFORMATIONAL, true);
                // The result is read at index 1 for the URL and at index 2 for the post fields, so
                // it must have at least three entries.
                var resurldata = HandleRequest.UnmaskData(MData, false);
                URL = resurldata[1];
                post1 = CybebexParser.GetPostEncoded(resurldata[2]);
                System.Text.Encoding encoding = System.Text.Encoding.UTF8;
                postdatabytes = encoding.GetBytes(post1);
            }

            if (!string.IsNullOrWhiteSpace(URL) && !URL.StartsWith("http://") && !URL.StartsWith("https://"))
            {
                URL = "http://" + URL;
                Logging.WriteLogEntry("ServerWebView OnCreate URL has no http, add "+URL, Logging.LogLevels.logINFORMATIONAL, true);
            }
            if (!string.IsNullOrWhiteSpace(URL))
            {
                URL = URL.Replace("!", "&");
                Logging.WriteLogEntry("ServerWebView Fix url " + URL, Logging.LogLevels.logINFORMATIONAL, true);
            }
            #endregion

            // A non-blank TitleHeader becomes the title and clears the subtitle. Otherwise a
            // translated default title is shown, with TitleText as the subtitle.
            if (string.IsNullOrWhiteSpace(TitleHeader))
            {
                ActionBar.Title = "genmcbwebinterface".translate();
                ActionBar.Subtitle = TitleText;
            }
            else
            {
                ActionBar.Title = TitleHeader;
                ActionBar.Subtitle = string.Empty;
            }
            if (picdata != null)
            {
                ActionBar.SetIcon(new BitmapDrawable(picdata.FromByteArray()));
                picdata = null;
            }
            else
            {
                ActionBar.SetIcon(iconres);
            }

            MWebViewClient sb = new MWebViewClient();
            // When a page finishes loading, the handler goes to the UI thread and either closes
            // the view or restores the normal logo.
            sb.onPageLoaded += (url) =>
            {
                Logging.WriteLogEntry("ServerWebView MWebViewClient onPageLoaded url " + url, Logging.LogLevels.logINFORMATIONAL, true);

                MRunOnUiThread.Run(this, new Action(() =>
                {
                    if (ConfClass.ShouldLeaveQikRuleWebView(url))
                    {
                        Logging.WriteLogEntry("ServerWebView MWebViewClient Finish url " + url, Logging.LogLevels.logINFORMATIONAL, true);
                        Finish();
                    }
                    else
                        Setlogo(false);
                }),"Server MWebViewClient onPageLoaded");
            };
            // Navigation is routed through LoadUrl, which closes the view for URLs that should
            // leave it.
            serverwebview.SetWebViewClient(new MWebViewClient2(LoadUrl));
            serverwebview.SetWebChromeClient(sb);
            serverwebview.Settings.JavaScriptEnabled = true;
            // File URLs may not reach other files or other origins, while JavaScript, DOM storage
            // and databases stay enabled for the pages.
            serverwebview.Settings.AllowFileAccessFromFileURLs = false;
            serverwebview.Settings.AllowUniversalAccessFromFileURLs = false;
            serverwebview.Settings.DatabaseEnabled = true;
            serverwebview.Settings.DomStorageEnabled = true;
            serverwebview.SetWebChromeClient(new WebChromeClient());
            serverwebview.Settings.JavaScriptCanOpenWindowsAutomatically = true; //needed for map web
            if (postdatabytes != null)
            {
                Logging.WriteLogEntry("ServerWebView Posting with postdatabytes", Logging.LogLevels.logINFORMATIONAL, true);
                serverwebview.PostUrl(URL, postdatabytes);
            }
            else
            {
                Logging.WriteLogEntry("ServerWebView Loading URL " + URL, Logging.LogLevels.logINFORMATIONAL, true);
                serverwebview.LoadUrl(URL);
            }

            // URLSave keeps the loaded URL for the open-in-browser action. URL and TitleHeader are
            // cleared, so a later start without new values decodes from MData and shows the
            // default title.
            URLSave = URL;
            URL = string.Empty;
            TitleHeader = string.Empty; 
       }

        /// <summary>
        /// For URLs that should leave the view, Finish is posted to the UI thread and false is
        /// returned. Every other URL returns true.
        /// </summary>
        public bool LoadUrl(string url)
        {
            if (ConfClass.ShouldLeaveQikRuleWebView(url))
            {
                MRunOnUiThread.Run(this, new Action(Finish), "Server MWebViewClient LoadUrl abort");
                return false;
            }

            return true;
        }



    }
}
