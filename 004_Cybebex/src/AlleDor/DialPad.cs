/*
 * Implements a phone keypad as an Android fragment: digit buttons build a number in a text
 * display, the call button dials it or asks for a server callback, and other buttons open
 * favourites, the call log, or fetch a remote call log to redial. OnCreateView resolves every view
 * by name at runtime and wires the handlers; OnResume and OnPause subscribe and unsubscribe three
 * global events in pairs, and the active flag keeps those handlers quiet while paused. Whenever a
 * call is running, HideButtons swaps the keypad for in-call controls and ShowButtons restores it.
 * ActivateNumberPicker runs after each edit of the display to keep the clear and call icons and
 * the StartedDialing flag in step with the text.
 */
using System;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;

using Cybebex;
using TeltaLix;
using static TeltaLix.MobComm;

namespace AlleDor
{
    [Activity(Label = "DialPad")]
    public class DialPad : Android.App.Fragment
    {
        /// <summary>
        /// The members carry the values of two GUIRequestCodes entries, so they can be compared
        /// with request codes.
        /// </summary>
        public enum Menu { backtophonebook = LayoutHelper.GUIRequestCodes.DialAndroid, backtophonebookfrac = LayoutHelper.GUIRequestCodes.DialBlackberry }
        /// <summary>
        /// True only between OnResume and OnPause; the event handlers check it before touching any
        /// view.
        /// </summary>
        bool active = false;
        Button nr0;
        Button nr1;
        Button nr2;
        Button nr3;
        Button nr4;
        Button nr5;
        Button nr6;
        Button nr7;
        Button nr8;
        Button nr9;
        ImageButton favourites;
        ImageView callimage;
        TextView nodialerlabel;
        Button call;
        ImageButton callog;
        ImageButton clear;
        ImageButton plus;
        /// <summary>
        /// Set by the plus button's background job and consumed by CallLogReceived, so only a
        /// requested call log fills the display; OnResume and OnPause reset it.
        /// </summary>
        bool redialing = false;
        public string currensearchid = "";

        ProgressBar progressBarSearch;
        TextView userscount;
        ImageView user;
        ImageButton favimage;
        TextView Text1;
        TextView Text2;

        LinearLayout statusline;

        CybebexGroup mg;
        LayoutInflater theinflater;

        TextFitTextView dialdisplay;
        private int bgresource;
        /// <summary>
        /// Static and assigned in OnCreateView from the inflated view, so every instance and every
        /// event handler shares the last one created; handlers cast it to Activity for
        /// RunOnUiThread.
        /// </summary>
        public static Context context;

        /// <summary>
        /// True while the display holds text; CheckDisplayInACall keeps the typed number instead of
        /// clearing it when this is set.
        /// </summary>
        public bool StartedDialing = false;
        /// <summary>
        /// Records which layout is showing: true after HideButtons, false after ShowButtons.
        /// </summary>
        public bool ShowInCall = false;
        /// <summary>
        /// Timestamp of the last accepted call tap, used by ToFast; it starts at construction time.
        /// </summary>
        public DateTime latestexecuted = DateTime.Now;


        protected override void Dispose(bool disposing)
        {
            Logging.WriteLogEntry("DialPad Dispose", 0, true);
            base.Dispose(disposing);
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            Logging.WriteLogEntry("DialPad OnActivityCreated", 0, true);
            base.OnActivityCreated(savedInstanceState);
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            Logging.WriteLogEntry("DialPad OnCreate", 0, true);
            base.OnCreate(savedInstanceState);
        }

        public override void OnDetach()
        {
            Logging.WriteLogEntry("DialPad OnDetach", 0, true);
            base.OnDetach();
        }

        /// <summary>
        /// Mirrors OnResume: every handler added there is removed here, so a paused fragment gets
        /// no status, callback or call-log events and no handler is added twice across resume
        /// cycles.
        /// </summary>
        public override void OnPause()
        {
            redialing = false;
            Logging.WriteLogEntry("DialPad OnPause", 0, true);

            Cybebex.IpEvvorio.onCallogItemsReceived -= CallLogReceived;
            Server.callbackenabled -= Server_callbackenabled;
            GartaTec.StatusDataHandler.onMyUserStatusReceived -= StatusDataHandler_OnMyUserStatusReceived;
            active = false;

            base.OnPause();
        }

		public override void OnStop()
		{
			Logging.WriteLogEntry("DialPad OnStop", 0, true);
            base.OnStop();

		}

        /// <summary>
        /// Depends on OnCreateView having already assigned dialdisplay, call and the other views.
        /// The display is cleared first, then CheckDisplayInACall may refill it with the number of
        /// a running call.
        /// </summary>
        public override void OnResume()
        {
            Logging.WriteLogEntry("DialPad OnResume", 0, true);

            redialing = false;
            active = true;

            // Re-read on each resume so buttons restyled later by SetButtonText pick up a changed
            // background selector.
            bgresource = LayoutHelper.GetBackgroundSelector(context);

            base.OnResume();
            dialdisplay.Text = string.Empty;

            CheckCallBack();

            if (call != null)
            {
                call.Enabled = true;
            }
            ActivateNumberPicker();

            Server.callbackenabled += Server_callbackenabled;
            Cybebex.IpEvvorio.onCallogItemsReceived += CallLogReceived;
            GartaTec.StatusDataHandler.onMyUserStatusReceived += StatusDataHandler_OnMyUserStatusReceived;

            CheckDisplayInACall();
        }

        /// <summary>
        /// Long-press handler that CheckCallBack puts on the call button; call type 2 takes the
        /// confirm-then-callback branch of doCallTapped.
        /// </summary>
        void ondoCallBackTapped(object sender, View.LongClickEventArgs e)
        {
            doCallTapped(2);
        }

        /// <summary>
        /// Marks the call button with "CB" when callback is enabled in configuration and adds the
        /// long-press callback; otherwise the label stays empty.
        /// </summary>
        void CheckCallBack()
        {
            if (call != null)
            {
                call.Text = string.Empty;
                if (StringExtensions.GetConfBool("CALLBACKSUPPORTED"))
                {
                    call.Text = "CB";
                    // Removing before adding keeps a single handler even though this runs from
                    // OnCreateView, OnResume and every callbackenabled event.
                    call.LongClick -= ondoCallBackTapped;
                    call.LongClick += ondoCallBackTapped;
                }
            }
        }

        /// <summary>
        /// A call counts as running when InACall is set or the dialing state equals 2; the same
        /// test appears in Call and NumberPressed.
        /// </summary>
        public void CheckDisplayInACall()
        {
            if (ConfClass.InACall || ConfClass.currentdialingstate == 2)
            {
                Logging.WriteLogEntry("CheckDisplayInACall ViewWillAppear not InACall, Hide Buttons", 0, true);
                HideButtons();
                return;
            }
            else
            {
                Logging.WriteLogEntry("CheckDisplayInACall ViewWillAppear  NOT InACall, ShowButtons", 0, true);
                // A number the user is typing survives the refresh; only an idle display is
                // cleared.
                if (!StartedDialing)
                {
                    dialdisplay.Text = string.Empty;
                }
                ShowButtons();
            }
        }

        /// <summary>
        /// Raised when the user's own status arrives, possibly off the UI thread, so the layout
        /// refresh is posted to the UI thread and any exception is logged rather than thrown.
        /// </summary>
        void StatusDataHandler_OnMyUserStatusReceived(UserStatus userstatus)
        {
            if (active && context != null)
            {
                ((Activity) context).RunOnUiThread(() =>
                  {
                      try
                      {
                          // need to refresh the pages
                          CheckDisplayInACall();
                      }
                      catch (Exception exc)
                      {
                          Logging.WriteLogEntry(exc, "DialPad Server_callbackenabled");
                      }
                  });
            }
        }

        /// <summary>
        /// Same pattern as the status handler: the callback-enabled change re-runs CheckCallBack on
        /// the UI thread while the fragment is active.
        /// </summary>
        void Server_callbackenabled(bool enabled)
        {
            if (active && context != null)
            {
                ((Activity) context).RunOnUiThread(() =>
                {
                    try
                    {
                        // need to refresh the pages
                        CheckCallBack();
                    }
                    catch (Exception exc)
                    {
                        Logging.WriteLogEntry(exc, "DialPad Server_callbackenabled");
                    }
                });
            }
        }

        public override void OnStart()
        {
            Logging.WriteLogEntry("DialPad OnStart", 0, true);
            base.OnStart();

        }

        public void setDialPickerLayout()
        {
        }

        /// <summary>
        /// Styles a keypad button and builds its label as HTML: s2 large and bold, with s1 small
        /// above it when s1 is not empty. For ("ABC", "2") the markup is
        /// "&lt;small&gt;&lt;small&gt;ABC&lt;br/&gt;&lt;/small&gt;&lt;/small&gt;&lt;big&gt;&lt;big&gt;&lt;big&gt;&lt;b&gt;2&lt;/b&gt;&lt;/big&gt;&lt;/big&gt;&lt;/big&gt;".
        /// With an empty s1 only the big text remains and it is centred.
        /// </summary>
        public void SetButtonText(ref Button but, string s1, string s2)
        {
            var textcolor = LayoutHelper.GetColor(ColorTypes.TextColor3);
            var buttoncolor = LayoutHelper.GetColor(ColorTypes.ViewBackGround2);
            but.SetTextColor(textcolor);
            but.SetBackgroundColor(buttoncolor);
            // Setting the background resource after the color replaces the color background with
            // the selector drawable.
            but.SetBackgroundResource(bgresource);

            var l1 = s1.Length;
            var l2 = s2.Length;
            var s = "<big><big><big><b>" + s2 + "</b></big></big></big>";
            if (!s1.Equals(""))
            {
                s = "<small><small>" + s1 + "<br/></small></small>" + s;
            }
            else
            {
                but.TextAlignment = TextAlignment.Center;
            }
            but.TextFormatted = Html.FromHtml(s);
        }

        /// <summary>
        /// Inflates the layout, finds each view by resource name and attaches all handlers. When no
        /// "DialPad" layout resource exists it returns null and assigns none of the fields.
        /// </summary>
        public override Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            Logging.WriteLogEntry("DialPad onCreateView", 0, true);

            base.OnCreateView(inflater, container, savedInstanceState);

            theinflater = inflater;

            int dialpadresid = CybebexRes.getResId("DialPad", container.Context, CybebexRes.ResourceTypes.layout);

            if (dialpadresid == 0)
            {
                return null;
            }

            Android.Views.View curview = inflater.Inflate(dialpadresid, container, false);

            curview.SetBackgroundColor(LayoutHelper.GetColor(ColorTypes.ViewBackGround));

            // Stored before any lookup below, because every getResId call and handler uses this
            // static context.
            context = curview.Context;
            bgresource = LayoutHelper.GetBackgroundSelector(context);
            BlackBerryHelpers.SetBlackBerryToolbarHeight(ref curview);

            user = curview.FindViewById<ImageView>(CybebexRes.getResId("Image", context, CybebexRes.ResourceTypes.id));
            favimage = curview.FindViewById<ImageButton>(CybebexRes.getResId("favimage", context, CybebexRes.ResourceTypes.id));
            Text1 = curview.FindViewById<TextView>(CybebexRes.getResId("Text1", context, CybebexRes.ResourceTypes.id));
            Text2 = curview.FindViewById<TextView>(CybebexRes.getResId("Text2", context, CybebexRes.ResourceTypes.id));
            userscount = curview.FindViewById<TextView>(CybebexRes.getResId("userscount", context, CybebexRes.ResourceTypes.id));
            progressBarSearch = curview.FindViewById<ProgressBar>(CybebexRes.getResId("progressBarSearch", context, CybebexRes.ResourceTypes.id));
            statusline = curview.FindViewById<LinearLayout>(CybebexRes.getResId("statusline", context, CybebexRes.ResourceTypes.id));

            // Group named "All" with 0; the field is assigned here and not read again in this
            // class.
            mg = new CybebexGroup("All", 0);

            nr0 = curview.FindViewById<Button>(CybebexRes.getResId("zero", context, CybebexRes.ResourceTypes.id));
            // Each digit button's Tag holds its integer value, which NumberPressed appends to the
            // display or passes on during a call.
            nr0.Tag = 0;
            nr0.Click += NumberPressed;
            // Long-pressing 0 appends "+"; favourites and call log do the same for "*" and "#".
            nr0.LongClick += (sender, e) =>
            {
                dialdisplay.Text += "+";
                ActivateNumberPicker();
            };
            SetButtonText(ref nr0, "+", "0");

            nr1 = curview.FindViewById<Button>(CybebexRes.getResId("one", context, CybebexRes.ResourceTypes.id));
            nr1.Tag = 1;
            nr1.Click += NumberPressed;
            // Long-pressing 1 looks up a menu with GetMenuByMotherStat and, only if one is found,
            // hands it to HandleRequest.
            nr1.LongClick += (sender, e) =>
            {
                var menu = GartaTec.LoadMenu.GetMenuByMotherStat(16, false);
                if (menu != null)
                {
                    ActivateNumberPicker();
                    HandleRequest.HandleReq(ref menu, false, false, false, false);
                }
            };
            SetButtonText(ref nr1, "<big><big>" + char.ConvertFromUtf32(8734) + "</big></big>", "1"); // Infinity 8734

            nr2 = curview.FindViewById<Button>(CybebexRes.getResId("two", context, CybebexRes.ResourceTypes.id));
            nr2.Tag = 2;
            nr2.Click += NumberPressed;
            SetButtonText(ref nr2, "ABC", "2");

            nr3 = curview.FindViewById<Button>(CybebexRes.getResId("three", context, CybebexRes.ResourceTypes.id));
            nr3.Tag = 3;
            nr3.Click += NumberPressed;
            SetButtonText(ref nr3, "DEF", "3");

            nr4 = curview.FindViewById<Button>(CybebexRes.getResId("four", context, CybebexRes.ResourceTypes.id));
            nr4.Tag = 4;
            nr4.Click += NumberPressed;
            SetButtonText(ref nr4, "GHI", "4");

            nr5 = curview.FindViewById<Button>(CybebexRes.getResId("five", context, CybebexRes.ResourceTypes.id));
            nr5.Tag = 5;
            nr5.Click += NumberPressed;
            SetButtonText(ref nr5, "JKL", "5");

            nr6 = curview.FindViewById<Button>(CybebexRes.getResId("six", context, CybebexRes.ResourceTypes.id));
            nr6.Tag = 6;
            nr6.Click += NumberPressed; ;
            SetButtonText(ref nr6, "MNO", "6");

            nr7 = curview.FindViewById<Button>(CybebexRes.getResId("seven", context, CybebexRes.ResourceTypes.id));
            nr7.Tag = 7;
            nr7.Click += NumberPressed; ;
            SetButtonText(ref nr7, "PQRS", "7");

            nr8 = curview.FindViewById<Button>(CybebexRes.getResId("eight", context, CybebexRes.ResourceTypes.id));
            nr8.Tag = 8;
            nr8.Click += NumberPressed; ;
            SetButtonText(ref nr8, "TUV", "8");

            nr9 = curview.FindViewById<Button>(CybebexRes.getResId("nine", context, CybebexRes.ResourceTypes.id));
            nr9.Tag = 9;
            nr9.Click += NumberPressed; ;
            SetButtonText(ref nr9, "WXYZ", "9");

            nodialerlabel = curview.FindViewById<TextView>(CybebexRes.getResId("nodialerlabel", context, CybebexRes.ResourceTypes.id));
            nodialerlabel.Visibility = ViewStates.Gone;

            callimage = curview.FindViewById<ImageView>(CybebexRes.getResId("callimage", context, CybebexRes.ResourceTypes.id));
            call = curview.FindViewById<Button>(CybebexRes.getResId("call", context, CybebexRes.ResourceTypes.id));
            call.Tag = "call";
            call.SetTextColor(LayoutHelper.GetColor(ColorTypes.TextColor));
            call.SetBackgroundColor(LayoutHelper.GetColor(ColorTypes.ViewBackGround2));

            // Removing before adding keeps a single Call handler on the button.
            call.Click -= Call;
            call.Click += Call;
            CheckCallBack();
            call.SetBackgroundResource(bgresource);

            clear = curview.FindViewById<ImageButton>(CybebexRes.getResId("clear", context, CybebexRes.ResourceTypes.id));
            clear.SetBackgroundResource(bgresource);
            clear.Tag = "clear";
            // A short tap deletes one character, a long press clears everything.
            clear.Click += Clear;
            clear.LongClick += ClearAll;

            plus = curview.FindViewById<ImageButton>(CybebexRes.getResId("plus", context, CybebexRes.ResourceTypes.id));
            plus.SetBackgroundResource(bgresource);
            plus.Tag = "";
            // Only when ConfClass.ctisip is set: a pool job flags redialing and requests the
            // remote call log, whose entries come back through onCallogItemsReceived to
            // CallLogReceived.
            plus.Click += (sender, e) =>
            {
                if (ConfClass.ctisip)
                {
                    MThreadPool.QueueUserWorkItem(() =>
                    {
                        var nr = string.Empty;
                        redialing = true;
                        ConfClass.GetRemoteCallLog(ref nr, 0, true);
                    }, "GetRemoteCallLog", 50000);
                }
            };

            dialdisplay = curview.FindViewById<TextFitTextView>(CybebexRes.getResId("dialdisplay", context, CybebexRes.ResourceTypes.id));
            dialdisplay.setFitTextToBox(true);

            favourites = curview.FindViewById<ImageButton>(CybebexRes.getResId("favourites", context, CybebexRes.ResourceTypes.id));
            favourites.SetBackgroundResource(bgresource);
            favourites.LongClick += (sender, e) =>
            {
                dialdisplay.Text += "*";
                ActivateNumberPicker();
            };
			// Fills the static ContactPicker settings before starting it, since the picker reads
			// them instead of intent extras; the pick comes back through OnActivityResult.
			favourites.Click += (sender, e) =>
			{
				var intent = new Intent (context, typeof(ContactPicker));
				intent.PutExtra ("adapter", 0.ToString());
                ContactPicker.title = StringExtensions.translate("gendefaultfavorites");
                ContactPicker.subtitle = StringExtensions.translate("genselectdial");
                ContactPicker.iconresid = CybebexRes.getResId("starwhite", context, CybebexRes.ResourceTypes.drawable);
				ContactPicker.ContactFilterType = ContactPickerFilters.USERSWITHPHONENUMBER;
                this.StartActivityForResult(intent, LayoutHelper.GUIRequestCodes.ContactPicker);
			};

            callog = curview.FindViewById<ImageButton>(CybebexRes.getResId("callog", context, CybebexRes.ResourceTypes.id));
            callog.SetBackgroundResource(bgresource);
            callog.LongClick += (sender, e) =>
            {
                dialdisplay.Text += "#";
                ActivateNumberPicker();
            };
            // Opens the call log without expecting a result.
            callog.Click += (sender, e) =>
            {
                var intent = new Intent(context, typeof(CallLog));
                StartActivity(intent);
            };

            return curview;
        }

        /// <summary>
        /// Returns the keypad to normal: buttons 4 to 6 get their digit labels back after
        /// HideButtons may have turned them into call controls, nr4 loses its icon, their
        /// backgrounds are cleared with resource 0, and every key plus the green call image is
        /// shown again.
        /// </summary>
        public void ShowButtons()
        {
            SetButtonText(ref nr4, "GHI", "4");
            SetButtonText(ref nr5, "JKL", "5");
            SetButtonText(ref nr6, "MNO", "6");
            nr4.SetCompoundDrawablesRelativeWithIntrinsicBounds(null, null, null, null);
            nr4.SetBackgroundResource(0);
            nr5.SetBackgroundResource(0);
            nr6.SetBackgroundResource(0);

            nodialerlabel.Visibility = ViewStates.Gone;
            nr0.Visibility = ViewStates.Visible;
            nr1.Visibility = ViewStates.Visible;
            nr2.Visibility = ViewStates.Visible;
            nr3.Visibility = ViewStates.Visible;
            nr4.Visibility = ViewStates.Visible;
            nr5.Visibility = ViewStates.Visible;
            nr6.Visibility = ViewStates.Visible;
            nr7.Visibility = ViewStates.Visible;
            nr8.Visibility = ViewStates.Visible;
            nr9.Visibility = ViewStates.Visible;
            favourites.Visibility = ViewStates.Visible;
            callimage.Visibility = ViewStates.Visible;
            callog.Visibility = ViewStates.Visible;
            plus.Visibility = ViewStates.Visible;
            clear.Visibility = ViewStates.Visible;
            callimage.SetImageResource(CybebexRes.getResId("call_green", context, CybebexRes.ResourceTypes.drawable));

            ShowInCall = false;
            Logging.WriteLogEntry("ShowButtons ShowInCall = false", 0, true);
        }

        /// <summary>
        /// Replaces the keypad with in-call controls, choosing between three layouts: a Twilio
        /// session shows transfer on 4 and two blank buttons on 5 and 6; without PBXUSED only the
        /// label telling the user to use the device dialer is left; otherwise the transfer button
        /// and that label are shown together.
        /// </summary>
        public void HideButtons()
        {
            nr0.Visibility = ViewStates.Gone;
            nr1.Visibility = ViewStates.Gone;
            nr2.Visibility = ViewStates.Gone;
            nr3.Visibility = ViewStates.Gone;
            nr4.Visibility = ViewStates.Gone;
            nr5.Visibility = ViewStates.Gone;
            nr6.Visibility = ViewStates.Gone;
            nr7.Visibility = ViewStates.Gone;
            nr8.Visibility = ViewStates.Gone;
            nr9.Visibility = ViewStates.Gone;
            favourites.Visibility = ViewStates.Gone;
            callimage.Visibility = ViewStates.Visible;
            callog.Visibility = ViewStates.Gone;
            plus.Visibility = ViewStates.Gone;
            clear.Visibility = ViewStates.Gone;
            callimage.SetBackgroundResource(CybebexRes.getResId("dialbutton_red", context, CybebexRes.ResourceTypes.drawable));

            if (DeviceData.InTwillioSession)
            {
                SetButtonText(ref nr4, "", StringExtensions.translate("transfer"));
                nr4.Visibility = ViewStates.Visible;
                var dr = CybebexRes.GetImageView("transfer", context);
                nr4.SetCompoundDrawablesRelativeWithIntrinsicBounds(null, dr, null, null);

                SetButtonText(ref nr5, "", "");
                nr5.Visibility = ViewStates.Visible;
                nr5.SetBackgroundResource(CybebexRes.getResId("tabdialpadselected", context, CybebexRes.ResourceTypes.drawable));

                nr6.Visibility = ViewStates.Visible;
                SetButtonText(ref nr6, "", "");
                nr5.SetBackgroundResource(CybebexRes.getResId("profnormal", context, CybebexRes.ResourceTypes.drawable));

                callimage.Visibility = ViewStates.Visible;
            }
            else if (!StringExtensions.GetConfBool("PBXUSED"))
            {
                nr4.Visibility = ViewStates.Gone;
                nr5.Visibility = ViewStates.Gone;
                nr6.Visibility = ViewStates.Gone;
                callimage.Visibility = ViewStates.Gone;
                nodialerlabel.Text = StringExtensions.translate("useiphonedialer");
                nodialerlabel.Visibility = ViewStates.Visible;
            }
            else
            {
                SetButtonText(ref nr4, "", StringExtensions.translate("transfer"));
                nr4.Visibility = ViewStates.Visible;
                var dr = CybebexRes.GetImageView("transfer", context);
                nr4.SetCompoundDrawablesRelativeWithIntrinsicBounds(null, dr, null, null);
                callimage.Visibility = ViewStates.Gone;
                nodialerlabel.Text = StringExtensions.translate("useiphonedialer");
                nodialerlabel.Visibility = ViewStates.Visible;
            }

            // Text for the display is taken from the first source present: the session's
            // NumberToDisplay, then a non-blank dialingname from the user status, then a non-blank
            // dialingnumber. With none of them the display stays as it was.
            if (DeviceData.sessionData != null)
            {
                dialdisplay.Text = DeviceData.sessionData.NumberToDisplay;
            }
            else if (GartaTec.StatusDataHandler.myuserstatus != null && !string.IsNullOrWhiteSpace(GartaTec.StatusDataHandler.myuserstatus.dialingname))
            {
                dialdisplay.Text = GartaTec.StatusDataHandler.myuserstatus.dialingname;
            }
            else if (GartaTec.StatusDataHandler.myuserstatus != null && !string.IsNullOrWhiteSpace(GartaTec.StatusDataHandler.myuserstatus.dialingnumber))
            {
                dialdisplay.Text = GartaTec.StatusDataHandler.myuserstatus.dialingnumber;
            }
            ShowInCall = true;
            Logging.WriteLogEntry("HideButtons ShowInCall = true", 0, true);
        }

        /// <summary>
        /// Acts only when the plus button asked for the call log. The flag is cleared before
        /// posting to the UI thread, so further deliveries are ignored. A null or empty collection
        /// shows a message; otherwise the entry at index Count - 1 goes into the display, for
        /// example index 2 when three items arrive.
        /// </summary>
        void CallLogReceived(TeltaLix.OrderedDictionary<long, CallLogItem> citems)
        {
            if (redialing)
            {
                redialing = false;
                ((Activity)context).RunOnUiThread(() =>
                {
                    try
                    {
                        if (citems == null || citems.Count < 1)
                        {
                            MessageBox.Show(context, "No recent calls could be fetched");
                            return;
                        }
                        dialdisplay.Text = citems[citems.Count - 1].Number;
                        ActivateNumberPicker();
                    }
                    catch (Exception exc)
                    {
                        Logging.WriteLogEntry(exc, "DialPad CallLogReceived");
                    }
                });
            }
        }

        /// <summary>
        /// Handles results from pickers started by this fragment. Codes 1005 and 1006 are only
        /// logged, and the rest are processed when the result is Canceled or Ok.
        /// </summary>
        public override void OnActivityResult(int requestCode, Android.App.Result resultCode, Intent data)
        {
            Logging.WriteLogEntry("DialPad OnActivityResult", 0, true);
            base.OnActivityResult(requestCode, resultCode, data);

            switch (requestCode)
            {
                case 1005:
                case 1006:
                    Logging.WriteLogEntry("Dial intent ended", 0, true);
                    return;
            }

            if (resultCode == Android.App.Result.Canceled || resultCode == Android.App.Result.Ok)
            {
                switch (requestCode)
                {
                    case 1001:
                    case 1004:

                        string sposition = null;
                        string smultiple = null;

                        // With no intent data both extras stay null, so nothing is dialed and no
                        // count is shown.
                        if (data != null)
                        {
                            sposition = data.GetStringExtra("collegueposition");
                            smultiple = data.GetStringExtra("collegusemultiple");
                        }

                        if (sposition != null)
                        {
                            var position = sposition.ToInt();
                            var number = data.GetStringExtra("phonenumber");

                            UserStatus userstatus = null;
                            // A pick made with the DialPadContactPicker code returns here without
                            // dialing; only the ContactPicker code looks up the user at the
                            // returned position.
                            if (requestCode == LayoutHelper.GUIRequestCodes.DialPadContactPicker)
                            {
                                return;
                            }
                            else
                            {
                                if (requestCode == LayoutHelper.GUIRequestCodes.ContactPicker)
                                {
                                    userstatus = Collegues.contactpickeradapter.GetItemAtPosition(position);
                                }
                            }
                            if (userstatus == null)
                            {
                                return;
                            }
                            string msg = "";
                            // In demo mode the message is shown in place of the call.
                            if (ConfClass.IsDemoMessage(ref msg))
                            {
                                MessageBox.Show(context, msg);
                                return;
                            }
                            Dtmf.context = context;

                            // The call screen picture is the contact's stored photo if there is
                            // one; otherwise it is a drawable chosen from the user's availability
                            // and dialing state, redrawn with a changed background.
                            if (userstatus.phonebookpic != null)
                            {
                                ConfClass.currentcallpic = BitmapHelpers.FromByteArray(userstatus.phonebookpic);
                            }
                            else
                            {
                                var resCol = CybebexRes.getResId(AvailableTypes.AvailableTypeImages(userstatus.Available.ToInt(), 5, userstatus.dialing.ToInt()), context, "drawable");
                                ConfClass.currentcallpic = BitmapFactory.DecodeResource(context.Resources, resCol);
                                ConfClass.currentcallpic = BitmapHelpers.ChangeBackground((Bitmap)ConfClass.currentcallpic);
                            }

                            Dtmf.Dial(number, userstatus.Name, true, userstatus, false);
                        }
                        else
                        {
                            // A multiple selection only shows how many users were picked, and only
                            // when that count is above zero.
                            if (smultiple != null)
                            {
                                if (ContactPicker.usersselected != null)
                                {
                                    if (ContactPicker.usersselected.Count > 0)
                                    {
                                        MessageBox.Show(context, ContactPicker.usersselected.Count.ToString());
                                    }
                                }
                            }
                        }
                        break;
                }
            }
        }

        public void ClearAll(object sender, EventArgs e)
        {
            Logging.WriteLogEntry("DialPad ClearAll", 0, true);

            dialdisplay.Text = "";
            ActivateNumberPicker();
        }

        /// <summary>
        /// Removes one character per tap; on a blank display it falls through to ClearAll. Both
        /// paths refresh the icons through ActivateNumberPicker.
        /// </summary>
        public void Clear(object sender, EventArgs e)
        {
            Logging.WriteLogEntry("DialPad Clear", 0, true);
            if (dialdisplay.Text.Trim().Length > 0)
            {
                // Clears the last character of the trimmed text and measures the cut from the
                // trimmed length. With no surrounding spaces, "12345" becomes "1234". Text that
                // is only whitespace never reaches here, because the trimmed length is zero and
                // ClearAll runs instead.
                dialdisplay.Text = dialdisplay.Text.Trim().Substring(0, dialdisplay.Text.Trim().Length - 1);
            }
            else
            {
                this.ClearAll(sender, e);
            }
            ActivateNumberPicker();
        }

        /// <summary>
        /// Throttles call taps to one per 5000 ms. A tap 3000 ms after the last accepted one
        /// returns true and leaves the timestamp alone; a tap 6000 ms after returns false and
        /// resets it. Because the timestamp starts at construction, taps in the first 5 seconds are
        /// rejected too.
        /// </summary>
        public bool ToFast()
        {
            bool ret = false;
            var totalmill = DateTime.Now - latestexecuted;
            var i = (int)totalmill.TotalMilliseconds;
            if (i > 0 && i < 5000)
            {
                ret = true;
            }
            if (!ret)
                latestexecuted = DateTime.Now;
            return ret;
        }

        /// <summary>
        /// Shared by the short tap (type 0, dial at once) and the long-press callback (type 2,
        /// confirm first). Each attempt is checked in turn against the throttle, demo mode and a
        /// display shorter than two characters.
        /// </summary>
        void doCallTapped(int calltype = 0)
        {
            if (ToFast())
                return;
            string msg = "";
            if (ConfClass.IsDemoMessage(ref msg))
            {
                MessageBox.Show(context, msg);
                return;
            }

            if (dialdisplay.Text.Length < 2)
            {
                MessageBox.Show(context, "Please enter a valid number in the Keypad");
                return;
            }
            switch (calltype)
            {
                case 0:
                    ColleguePopup.Dial(dialdisplay.Text, context);
                    break;
                case 2:
                // Every type other than 0 takes the callback path. The display is cleared only
                // when the user confirms, after the callback request is sent.
                default:
                    MessageBox.YesNo(context, theinflater, (sender, e) =>
                        {
                            ColleguePopup.CallBackPBX(context, dialdisplay.Text);
                            dialdisplay.Text = "";
                        }, null, "Execute Callback for number " + dialdisplay.Text + "?", "call");
                    break;
            }

            ActivateNumberPicker();
        }

        /// <summary>
        /// With no call running it dials. During a call only a Twilio session reacts: it hangs up,
        /// clears the display and restores the keypad. Outside a Twilio session the tap does
        /// nothing.
        /// </summary>
        public void Call(object sender, EventArgs e)
        {
            if (ConfClass.InACall || ConfClass.currentdialingstate == 2)
            {
                if (DeviceData.InTwillioSession)
                {
                    DeviceData.TwilioHangUp();
                    dialdisplay.Text = string.Empty;
                    ShowButtons();
                    return;
                }
            }
            else
            {
                doCallTapped();
            }
        }

        /// <summary>
        /// During a call the digit goes to ConfClass.InACallButtonCalled and the display is left as
        /// it was. Otherwise the digit is appended and its key sound plays.
        /// </summary>
        public void NumberPressed(object sender, EventArgs e)
        {
            Logging.WriteLogEntry("DialPad NumberPressed", 0, true);
            var curbut = (Button)sender;

            if (ConfClass.InACall || ConfClass.currentdialingstate == 2)
            {
                ConfClass.InACallButtonCalled((int)curbut.Tag);
                return;
            }

            dialdisplay.Text = dialdisplay.Text + (curbut.Tag).ToString();
            AndroidHelpers.playSound(context, ConfClass.SoundFileFromNumber(curbut.Tag.ToString()));
            ActivateNumberPicker();
        }

        public override void OnDestroy()
        {
            Logging.WriteLogEntry("DialPad NumberPressed", 0, true);
            base.OnDestroy();

        }

        /// <summary>
        /// Updates icons and StartedDialing from the display length. The clear icon turns red when
        /// there is text. The call icon turns green once the length reaches the configured "IS"
        /// minimum: with a minimum of 3, "12" shows "call" and "123" shows "call_green".
        /// </summary>
        void ActivateNumberPicker()
        {
            if (dialdisplay.Text.Length > 0)
            {
                StartedDialing = true;
                clear.SetImageResource(CybebexRes.getResId("clear_red", context, CybebexRes.ResourceTypes.drawable));
            }
            else
            {
                StartedDialing = false;
                clear.SetImageResource(CybebexRes.getResId("clear", context, CybebexRes.ResourceTypes.drawable));
            }
            var callnumberstringmin = ConfClass.GetConfInt2("IS");
            if (dialdisplay.Text.Length >= callnumberstringmin)
            {
                callimage.SetImageResource(CybebexRes.getResId("call_green", context, CybebexRes.ResourceTypes.drawable));
            }
            else
            {
                callimage.SetImageResource(CybebexRes.getResId("call", context, CybebexRes.ResourceTypes.drawable));
            }
        }
    }
}
