/*
 * Shows a debug screen where the user switches debug mode, watches debug log lines arrive, clears
 * the collected debug text and sends it. OnCreate ties the views to Cybebex.ConfClass state
 * (DEBUGDATA and debugmode) and subscribes handlers to static events on Cybebex.Logging and
 * Cybebex.PostSubmitter. Those static events keep this activity reachable while subscribed, so the
 * lifecycle overrides detach the handlers. The send and response handlers come off in OnPause and
 * go back on in OnResume, while the debug and alert handlers come off only in OnDestroy. Handlers
 * that touch views do that work through RunOnUiThread.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using GartaTec;

namespace AlleDor
{
	[Activity(Label = "DebugMenu")]    
    public class DebugMenu : Activity
    {
      
       
        private Button senddebugdata;
        private ToggleButton debugonoff;
        private TextView debugdata;
        private Button clearbugdata;
        private static Android.Content.Context contextmsgbox;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            Cybebex.LayoutHelper.SetContextTheme(this, "AppThemeDay", "AppThemeNight");

            if (ActionBar != null)
            {
                ActionBar.SetBackgroundDrawable(Cybebex.LayoutHelper.viewbackgrounddrawable);
            }
            // Create your application here
            SetContentView(Cybebex.CybebexRes.getResId("DebugMenu", this, Cybebex.CybebexRes.ResourceTypes.layout));
            contextmsgbox = this;

            senddebugdata = FindViewById<Button>(Cybebex.CybebexRes.getResId("senddebugdata", this, Cybebex.CybebexRes.ResourceTypes.id));
            clearbugdata = FindViewById<Button>(Cybebex.CybebexRes.getResId("clearbugdata", this, Cybebex.CybebexRes.ResourceTypes.id));
            debugonoff = FindViewById<ToggleButton>(Cybebex.CybebexRes.getResId("debugonoff", this, Cybebex.CybebexRes.ResourceTypes.id));
            debugdata = FindViewById<TextView>(Cybebex.CybebexRes.getResId("debugdata", this, Cybebex.CybebexRes.ResourceTypes.id));
            // The text view starts from everything collected so far in ConfClass.DEBUGDATA; later
            // lines are appended by LoggingDebugCallback.
            debugdata.Text = Cybebex.ConfClass.DEBUGDATA;
            debugdata.SetTextColor(Cybebex.LayoutHelper.GetColor(Cybebex.ColorTypes.TextColor));

            debugonoff.Checked = Cybebex.ConfClass.debugmode;

            // Click fires after the toggle has flipped, so Checked already holds the new state; it
            // is kept in memory and stored as the DEBUG setting, "1" or "0".
            debugonoff.Click += (sender, e) =>
            {
                Cybebex.ConfClass.debugmode = debugonoff.Checked;
                if (Cybebex.ConfClass.debugmode)
                {
                    Cybebex.ConfClass.SetConfvarGen("DEBUG", "1", false);
                }
                else
                {
                    Cybebex.ConfClass.SetConfvarGen("DEBUG", "0", false);
                }
            };


            // Clears both the stored buffer and the view, so a later send or a reopened screen
            // starts empty.
            clearbugdata.Click += (sender, e) =>
            {
                Cybebex.ConfClass.DEBUGDATA = "";
                debugdata.Text = "";
            };
                                 

            // Each subscription removes the handler first, so running this twice on the same
            // instance leaves one copy, not two; removing a handler that was never added does
            // nothing.
            Cybebex.Logging.LoggingDebugCallback -= LoggingDebugCallback;
            Cybebex.Logging.LoggingDebugCallback += LoggingDebugCallback;

            Cybebex.Logging.LoggingAlertCallback -= LoggingAlertCallback;
            Cybebex.Logging.LoggingAlertCallback += LoggingAlertCallback;

            senddebugdata.Click -= SendDebugLog;
            senddebugdata.Click += SendDebugLog;

            Cybebex.PostSubmitter.debuglogsendresponse -= ShowSendLogResponse;
            Cybebex.PostSubmitter.debuglogsendresponse += ShowSendLogResponse;
            
            // OnPause detaches this handler and OnResume attaches it again, so log sends from
            // here pause only while the screen is not in front.
            Cybebex.Logging.LoggingSendCallback -= SendLogdata;
            Cybebex.Logging.LoggingSendCallback += SendLogdata;
        }

        /// <summary>
        /// Appends each message on a new line and scrolls the view. Any exception from the view is
        /// swallowed, so a log call cannot crash the UI thread.
        /// </summary>
        public void LoggingDebugCallback(string msg)
        {
            RunOnUiThread(() =>
            {
                
                try
                {
                    debugdata.Append("\n" + msg);
                    debugdata.ScrollTo(0, debugdata.LineCount);
                }
                catch
                {

                }
            });
        }

        public void SendDebugLog(object sender, EventArgs e)
        {
            // Sends the whole accumulated DEBUGDATA buffer, tagged "DebugMenu"; a reply raised on
            // PostSubmitter.debuglogsendresponse is shown by ShowSendLogResponse while it is
            // subscribed.
            Cybebex.Logging.SendDebugLog("DebugMenu", Cybebex.ConfClass.DEBUGDATA, false);
        }


        public void LoggingAlertCallback(string msg)
        {
        }

        public void SendLogdata(string logdata, bool severeinthread, string who)
        {
            // Forwards the log to Cybebex.IpEvvorio together with the EXTURL setting and this
            // device's IMEI.
            Cybebex.IpEvvorio.SendLogdata(logdata, Cybebex.ConfClass.GetConfString("EXTURL"), Cybebex.DeviceData.IMEI(this), who);
        }


        protected override void OnPause()
        {
            Cybebex.Logging.LoggingSendCallback -= SendLogdata;
            Cybebex.PostSubmitter.debuglogsendresponse -= ShowSendLogResponse;
            base.OnPause();
        }

        protected override void OnResume()
        {
            base.OnResume();
            Cybebex.Logging.LoggingSendCallback -= SendLogdata;
            Cybebex.Logging.LoggingSendCallback += SendLogdata;
            Cybebex.PostSubmitter.debuglogsendresponse -= ShowSendLogResponse;
            Cybebex.PostSubmitter.debuglogsendresponse += ShowSendLogResponse;
        }


        protected override void OnStop()
        {
            // OnPause has normally removed it already, and removing it again then does nothing.
            Cybebex.PostSubmitter.debuglogsendresponse -= ShowSendLogResponse;
            base.OnStop();
        }

        protected override void OnDestroy()
        {
            Cybebex.Logging.LoggingDebugCallback -= LoggingDebugCallback;
            Cybebex.Logging.LoggingAlertCallback -= LoggingAlertCallback;
            base.OnDestroy();
        }



        /// <summary>
        /// Shows only the response text in a message box on the UI thread; ok does not change what
        /// is shown.
        /// </summary>
        private void ShowSendLogResponse(bool ok, string msg)
        {
            RunOnUiThread(() =>
            {
                Cybebex.MessageBox.Show(this, msg);
            });
        }
	}
}
