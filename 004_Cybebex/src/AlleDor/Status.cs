/*
 * Shows one user's status, either the signed-in user's own or a colleague's, as a fragment with
 * name, department, extension, mood text, picture, a row of device status boxes and a list of
 * status rows. OnCreateView finds the views and builds the list view, OnResume subscribes to
 * status and connection events and fills the screen, and OnPause removes those subscriptions
 * again. UpdateStatus is the central refresh that every event path posts to the UI thread. Two
 * ManualResetEvents time those refreshes: mre_StatusUpdate makes overlapping UpdateStatus calls
 * wait, and ConfClass.mre_UpdateStatusRow is reset while a swipe row is open, so incoming updates
 * wait up to UpdateStatusRowTime before redrawing. Row taps and swipe actions lead to menu
 * requests, other activities or configuration changes, and each of these rebuilds the list
 * afterwards.
 */
using System;
using System.Threading;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using GartaTec;
using FortySevenDeg.SwipeListView;
using Android.Util;
using Android.Graphics;
using Android.Graphics.Drawables.Shapes;
using Android.Provider;
using Android.Net.Wifi;
using Android.Graphics.Drawables;
using Android.Content.Res;
using Cybebex;
using Android.Webkit;
using Android.Locations;
using Android.Content.PM;

namespace AlleDor
{
    [Activity(Label = "Status")]
    public class Status : Fragment
    {
        /// <summary>
        /// For the own status UpdateStatusList copies ConfClass.InACall into this flag. For a
        /// colleague it stays true until that colleague's dialing value is no longer 2, or until a
        /// row with status type 16 is handled.
        /// </summary>
        public bool IncomingCall = false;

        public static int menulevel = 0;
        public static int menuindex = 0;

        public static GartaTec.ClientMenu.menu[] currentmenudata;

        /// <summary>
        /// Shared by every instance and set from the inflated view in OnCreateView. It is cast to
        /// Activity wherever work has to be posted to the UI thread.
        /// </summary>
        public static Context context;

        /// <summary>
        /// Set to the most recently created view's fragment in OnCreateView.
        /// </summary>
        public static Status Instance;

        /// <summary>
        /// An EditText that takes focus with InputType Null, so focus can be moved off sharetext
        /// without bringing up a soft keyboard.
        /// </summary>
        private EditText editInvisibleFocusHolder;

        public TeltaLix.MobComm.UserStatus vstatus;
        private TextView statusname;
        private TextView department;
        private TextView extensiontext;
        private TextView availabilitytext;
        private LinearLayout linearLayout4;
        private EditText sharetext;

        private ImageView statususerimage;

        public static WebView webmap;
        public static LinearLayout map;
        /// <summary>
        /// True between OnResume and OnPause/OnStop/OnDestroyView. SetNameAndDepartment and
        /// UserStatusReceived do nothing while it is false.
        /// </summary>
        public static bool isActive;

        public static int zoom = 15;

        private SwipeListView statuslistView;
        private ListView statuslistViewc;
        private LinearLayout statusline;
        private LinearLayout linearLayoutDeviceBoxes;

        private LayoutInflater theinflater;

        private LinearLayout devicelayout;

        private bool _mystatus = false;
        /// <summary>
        /// While MainActivityHelper.currentfragid equals 5, this reads true whatever was stored.
        /// The stored flag only decides the mode when that id differs.
        /// </summary>
        private bool mystatus
        {
            get
            {
                if (MainActivityHelper.currentfragid == 5)
                    return true;
                return _mystatus;
            }
            set
            {
                _mystatus = value;
            }
        }
        /// <summary>
        /// The own status uses the SwipeListView and a colleague uses the plain ListView.
        /// SetupListView shows one of the two and hides the other according to the same flag.
        /// </summary>
        public ListView cstatuslistView
        {
            get
            {
                if (mystatus)
                {
                    return this.statuslistView;
                }
                else
                {
                    return this.statuslistViewc;
                }
            }
        }

        private StatusAdapter statusadapter;

        /// <summary>
        /// Shows the given status. It is treated as the own status only if the flag or the current
        /// fragment id says so.
        /// </summary>
        public Status(TeltaLix.MobComm.UserStatus us, bool _mystatus = false)
        {
            this.vstatus = us;
            this.mystatus = _mystatus;
        }
        /// <summary>
        /// The parameterless form shows the signed-in user's status from StatusDataHandler in
        /// own-status mode.
        /// </summary>
        public Status()
        {
            this.vstatus = StatusDataHandler.myuserstatus;
            this.mystatus = true;
        }

        /// <summary>
        /// Static, so the last inflated layout is shared across instances. SetupListView looks up
        /// its list views through this field.
        /// </summary>
        public static View view;

        public AlertDialog.Builder alert;
        public AlertDialog alertdialog;

        /// <summary>
        /// Timeout in milliseconds for every WaitOne on the two update events in this class. After
        /// it runs out the caller goes on even if the event is still reset.
        /// </summary>
        public const int UpdateStatusRowTime = 1000;

        /// <summary>
        /// Starts signaled, so the first UpdateStatus does not wait. UpdateStatus resets it for the
        /// duration of a refresh and sets it again when done or on an exception.
        /// </summary>
        public static ManualResetEvent mre_StatusUpdate = new ManualResetEvent(true);

        private static string KEY_STATE_BUNDLE = "localActivityManagerState";
        
        public override void OnAttach(Activity activity)
        {
            base.OnAttach(activity);
        }
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
        public override void OnDestroy()
        {
            base.OnDestroy();
        }
    /// <summary>
    /// Undoes the two location callback subscriptions made in each OnCreateView, so a recreated
    /// view does not leave handlers stacked on Server.
    /// </summary>
    public override void OnDestroyView()
    {
        base.OnDestroyView();
        isActive = false;
        Cybebex.Server.mlocationcallback -= this.LocationChangedCallBack;
        Cybebex.Server.mlocationinfocallback -= this.LocationInfoCallBack;
    }

    /// <summary>
    /// The message is not read. Both connection events only post a full refresh to the UI thread.
    /// </summary>
    public void ConnectionDown(string message)
    {
        ((Activity)context).RunOnUiThread(() =>
        {
        UpdateStatus();
        });
    }

    public void ConnectionUp(string message)
    {
        ((Activity)context).RunOnUiThread(() =>
        {
            UpdateStatus();
        });
    }

    
    /// <summary>
    /// Mirrors the subscriptions made in OnResume for the same mode. Removing a freshly created
    /// delegate works because delegates compare equal by target and method, so the handler added
    /// earlier is the one taken off.
    /// </summary>
    public override void OnPause()
    {
        base.OnPause();

        if (mystatus)
        {
            SocketConnectionEngine.IndicateConnectionDown -= new SocketConnectionEngine.ConnectionDown(ConnectionDown);
            SocketConnectionEngine.IndicateConnectionUp -= new SocketConnectionEngine.ConnectionUp(ConnectionUp);

            StatusDataHandler.onMyUserStatusReceived -= new StatusDataHandler.SingleStatusCallBack(this.UserStatusReceived);
        }
        else
        {
                StatusDataHandler.onUserStatusReceived -= new StatusDataHandler.SingleStatusCallBack(this.UserStatusReceived);
                // Clears the shared flag for the colleague view as it leaves the screen.
                MainActivityHelper.collegueviewActive = false;
        }

        // cstatuslistView is read again here, so the mode must not change between OnResume and
        // OnPause, or the handler would be removed from the other list.
        this.cstatuslistView.ItemClick -= ItemClick;

        this.statususerimage.Click -= this.UserImageClicked;

        isActive = false;

        // Signals the row event so that no thread waiting on it is held up while the fragment is
        // paused.
        Cybebex.ConfClass.mre_UpdateStatusRow.Set();
    }

    public override void OnStart()
    {
        base.OnStart();

    }

    /// <summary>
    /// Marks the fragment inactive so late status callbacks stop touching its views.
    /// </summary>
    public override void OnStop()
    {
        base.OnStop();
        isActive = false;
    }

    /// <summary>
    /// Nothing happens without a status. The own status opens the attachment popup with a freshly
    /// inflated layout, and a colleague opens the colleague popup.
    /// </summary>
    private void UserImageClicked(object sender, EventArgs e)
    {
            if (vstatus != null)
            {
                if (mystatus)
                {
                    var avView = theinflater.Inflate(Cybebex.CybebexRes.getResId("attachmentpopup", theinflater.Context, Cybebex.CybebexRes.ResourceTypes.layout), null);

                    Cybebex.AttachmentHelper.ShowAttachmentPopup(context, ref avView, vstatus, true);
                }
                else
                    Cybebex.ColleguePopup.ShowColleguePopup(context, vstatus, true);
            }
        }

        /// <summary>
        /// Subscribes to events according to the mode, fills the screen, and then hooks the image
        /// and list clicks. isActive is set first because SetNameAndDepartment writes nothing while
        /// it is false.
        /// </summary>
        public override void OnResume()
    {
        base.OnResume();
        isActive = true;
        if (mystatus)
        {
            // Takes the latest own status from StatusDataHandler, because the object held since
            // construction may have been replaced.
            vstatus = GartaTec.StatusDataHandler.myuserstatus;
                if (vstatus != null && vstatus.phonebookpic != null)
                {
                    Logging.WriteLogEntry("phonepic length " + vstatus.phonebookpic.Length);
                }
                else
                    Logging.WriteLogEntry("No pic");

            // Connection changes and own-status updates trigger refreshes only in own-status mode.
            // A colleague view listens to onUserStatusReceived instead.
            SocketConnectionEngine.IndicateConnectionDown += new SocketConnectionEngine.ConnectionDown(ConnectionDown);
            SocketConnectionEngine.IndicateConnectionUp += new SocketConnectionEngine.ConnectionUp(ConnectionUp);

            StatusDataHandler.onMyUserStatusReceived += new StatusDataHandler.SingleStatusCallBack(this.UserStatusReceived);

            UpdateStatus();
        }
        else
        {
                StatusDataHandler.onUserStatusReceived += new StatusDataHandler.SingleStatusCallBack(this.UserStatusReceived);
                UpdateStatus();
        }
        // Parks focus on the hidden field so sharetext is not focused. This lets
        // SetNameAndDepartment overwrite the mood text and keeps the keyboard closed.
        this.editInvisibleFocusHolder.InputType = Android.Text.InputTypes.Null;
        this.editInvisibleFocusHolder.RequestFocus();

        Cybebex.Dtmf.context = context;

        this.statususerimage.Click += this.UserImageClicked;

        // Rebuilds ConfClass's device box data for this status before the refresh below draws the
        // status bar from it.
        Cybebex.ConfClass.SetStatusBoxes(this.vstatus);

        // Runs after SetStatusBoxes so the device boxes reflect the current status. In own-status
        // mode this is the second refresh in this method.
        UpdateStatus();

            // Attached after the refresh, which has already set a fresh adapter on the same list
            // view.
            this.cstatuslistView.ItemClick += ItemClick;

            // Releases any updates that a swipe row opened before the pause was holding back.
            Cybebex.ConfClass.mre_UpdateStatusRow.Set();
        }

    public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
    {
        base.OnCreateOptionsMenu(menu, inflater);
        }

    public override bool OnOptionsItemSelected(IMenuItem item)
    {
        return base.OnOptionsItemSelected(item);
    }

    public override void OnPrepareOptionsMenu(IMenu menu)
    {
        base.OnPrepareOptionsMenu(menu);
    }

    /// <summary>
    /// When state is restored, it reads the bundle stored under KEY_STATE_BUNDLE.
    /// </summary>
    public override void OnCreate(Bundle savedInstanceState)
    {
        base.OnCreate(savedInstanceState);
        if (savedInstanceState != null)
        {
            var restoredata = savedInstanceState.GetBundle(KEY_STATE_BUNDLE);
        }
    }

    /// <summary>
    /// Both list views are looked up in the shared static view, so OnCreateView must have assigned
    /// it first. The mode decides which one is visible and which gets the swipe handlers.
    /// </summary>
    void SetupListView()
    {
            this.statuslistView = view.FindViewById<SwipeListView>(Cybebex.CybebexRes.getResId("statuslistView", context, Cybebex.CybebexRes.ResourceTypes.id));
            this.statuslistViewc = view.FindViewById<ListView>(Cybebex.CybebexRes.getResId("statuslistViewc", context, Cybebex.CybebexRes.ResourceTypes.id));

            if (mystatus)
            {
                this.statuslistView.Visibility = ViewStates.Visible;
                this.statuslistViewc.Visibility = ViewStates.Gone;

                // Sets a right offset of 50 dp and no left offset for the swipe list.
                this.statuslistView.SetOffsetRight((float)LayoutHelper.FromDp(context, 50));
                this.statuslistView.SetOffsetLeft(0);

                // Removing before adding keeps exactly one subscription per handler when
                // SetupListView runs again for a new view.
                this.statuslistView.FrontViewClicked -= HandleFrontViewClicked;
                this.statuslistView.BackViewClicked -= BackViewClicked;
                this.statuslistView.ItemOpenStarted -= ItemOpenStarted;
                this.statuslistView.ItemCloseStarted -= ItemCloseStarted;

                this.statuslistView.FrontViewClicked += HandleFrontViewClicked;
                this.statuslistView.BackViewClicked += BackViewClicked;
                this.statuslistView.ItemOpenStarted += ItemOpenStarted;
                this.statuslistView.ItemCloseStarted += ItemCloseStarted;
            }
            else
            {
                this.statuslistView.Visibility = ViewStates.Gone;
                this.statuslistViewc.Visibility = ViewStates.Visible;

                // Lets a row receive the click itself instead of its child views taking focus.
                this.statuslistViewc.ItemsCanFocus = false;
            }
            // These settings go to whichever list the mode selected, so both modes get single
            // choice, clickability and the default background.
            this.cstatuslistView.ChoiceMode = ChoiceMode.Single;

            this.cstatuslistView.Clickable = true;
            this.cstatuslistView.Focusable = true;
            this.cstatuslistView.FocusableInTouchMode = true;

            this.cstatuslistView.SetBackgroundColor(LayoutHelper.GetColor(LayoutHelper.LayoutColor.CLR_DEFAULT_BACK));
        }

        /// <summary>
        /// Inflates the layout and stores the inflater, view and context that the other methods
        /// use. It then wires views and list, and in own-status mode hooks the mood-text editor. No
        /// data is shown yet; OnResume fills it.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
        base.OnCreateView(inflater, container, savedInstanceState);

        this.theinflater = inflater;

        view = inflater.Inflate(Cybebex.CybebexRes.getResId("Status", inflater.Context, Cybebex.CybebexRes.ResourceTypes.layout), container, false);

        view.SetBackgroundColor(LayoutHelper.GetColor(LayoutHelper.LayoutColor.clr_DefaultWindow));
        // These static fields are overwritten by every new view, so they follow the latest
        // instance.
        Instance = this;
        context = view.Context;

            // These callbacks are added on every view creation and removed in OnDestroyView.
            Cybebex.Server.mlocationcallback += this.LocationChangedCallBack;
            Cybebex.Server.mlocationinfocallback += this.LocationInfoCallBack;

            this.statusname = view.FindViewById<TextView>(Cybebex.CybebexRes.getResId("statusname", context, Cybebex.CybebexRes.ResourceTypes.id));

            statusname.Click += ((object sender, EventArgs e) =>
            {
            });
            this.extensiontext = view.FindViewById<TextView>(Cybebex.CybebexRes.getResId("extensiontext", context, Cybebex.CybebexRes.ResourceTypes.id));

            this.department = view.FindViewById<TextView>(Cybebex.CybebexRes.getResId("department", context, Cybebex.CybebexRes.ResourceTypes.id));
            this.statusline = view.FindViewById<LinearLayout>(Cybebex.CybebexRes.getResId("statusline", context, Cybebex.CybebexRes.ResourceTypes.id));
            this.linearLayoutDeviceBoxes = view.FindViewById<LinearLayout>(Cybebex.CybebexRes.getResId("linearLayoutDeviceBoxes", context, Cybebex.CybebexRes.ResourceTypes.id));

            this.availabilitytext = view.FindViewById<TextView>(Cybebex.CybebexRes.getResId("availabilitytext", context, Cybebex.CybebexRes.ResourceTypes.id));
            this.linearLayout4 = view.FindViewById<LinearLayout>(Cybebex.CybebexRes.getResId("linearLayout4", context, Cybebex.CybebexRes.ResourceTypes.id));

            // Both views stay hidden for the life of this view; nothing in this class shows them
            // again.
            this.availabilitytext.Visibility = ViewStates.Gone;
            this.linearLayout4.Visibility = ViewStates.Gone;

            this.sharetext = view.FindViewById<EditText>(Cybebex.CybebexRes.getResId("sharetext", context, Cybebex.CybebexRes.ResourceTypes.id));

            sharetext.Text = "";

            // Own status hides the status line and gives sharetext a translated hint. A colleague
            // view shows the line, and SetNameAndDepartment later makes sharetext read-only.
            if (mystatus)
            {
                this.statusline.Visibility = ViewStates.Gone;
                this.sharetext.Hint = Cybebex.StringExtensions.translate("genwritesomething");
            }
            else
                this.statusline.Visibility = ViewStates.Visible;

            statususerimage = view.FindViewById<ImageView>(Cybebex.CybebexRes.getResId("statususerimage", context, Cybebex.CybebexRes.ResourceTypes.id));

            this.devicelayout = view.FindViewById<LinearLayout>(Cybebex.CybebexRes.getResId("devicelayout", context, Cybebex.CybebexRes.ResourceTypes.id));

            this.devicelayout.SetBackgroundColor(LayoutHelper.GetColor(LayoutHelper.LayoutColor.CLR_HighLight));
            view.FindViewById<HorizontalScrollView>(Cybebex.CybebexRes.getResId("horizontalScrollView1", context, Cybebex.CybebexRes.ResourceTypes.id)).SetBackgroundColor(LayoutHelper.GetColor(LayoutHelper.LayoutColor.CLR_HighLight));

            // Must be found before OnResume and the editor handler use it to take focus.
            editInvisibleFocusHolder = view.FindViewById<EditText>(Cybebex.CybebexRes.getResId("editInvisibleFocusHolder", context, Cybebex.CybebexRes.ResourceTypes.id));
            SetupListView();
            
           
            // Only the own status can publish a mood text, so only that mode gets the editor
            // action handler.
            if (mystatus)
            {
                // The last condition is grouped by && precedence, so the Enter key check applies
                // only when a key event is present. Any of the three IME actions triggers on its
                // own.
                this.sharetext.EditorAction += (object sender, TextView.EditorActionEventArgs e) =>
                {
                    // Force fire on next and done button
                    if (e.ActionId == Android.Views.InputMethods.ImeAction.Search || e.ActionId == Android.Views.InputMethods.ImeAction.Next
                                     || e.ActionId == Android.Views.InputMethods.ImeAction.Done || e.Event != null && e.Event.KeyCode == Keycode.Enter)
                    {
                        // Sends the current text. A response other than "OK" is written into
                        // sharetext on the UI thread, replacing what the user typed with the
                        // returned message.
                        ConfClass.SetMoodText(this.sharetext.Text, (us) =>
                        {
                            if (!us.response.Equals("OK"))
                            {
                                Cybebex.MRunOnUiThread.Run((Activity)context, () =>
                                {
                                    this.sharetext.Text = us.response;
                                }, "Set Sharetext", true);
                            }
                        });

                        // Moves focus away so SetNameAndDepartment may again replace the mood
                        // text, then hides the keyboard for sharetext's window.
                        this.editInvisibleFocusHolder.InputType = Android.Text.InputTypes.Null;
                        this.editInvisibleFocusHolder.RequestFocus();

                        var inputManager = (InputMethodManager)Android.App.Application.Context.GetSystemService(Context.InputMethodService);
                        inputManager.HideSoftInputFromWindow(this.sharetext.WindowToken, HideSoftInputFlags.None);
                    }
                };
            }


            return view;
        }

        /// <summary>
        /// Used for the list chosen by the mode. It opens details for the tapped row and then
        /// signals the row event so waiting updates can go ahead.
        /// </summary>
        private void ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            HandleListClick(e.Position);
            Cybebex.ConfClass.mre_UpdateStatusRow.Set();
        }

        /// <summary>
        /// Ends the swipe state for one row: drops the swipe callback, animates the row shut,
        /// unchecks it and lets held-back updates run.
        /// </summary>
        void CloseAndRemoveSwipe(int position)
        {
            LayoutHelper.RemoveSwipeCallBack(SwipeActionClicked);
            statuslistView.CloseAnimate(position);
            (statuslistView).SetItemChecked(position, false);
            Cybebex.ConfClass.mre_UpdateStatusRow.Set();
        }


        /// <summary>
        /// Only one row may be open: other rows are closed, and the swipe callback is moved to this
        /// position. Resetting the row event makes UserStatusReceived and StartMenuAction wait up
        /// to UpdateStatusRowTime before redrawing, so a refresh does not disturb the open row at
        /// once.
        /// </summary>
        private void ItemOpenStarted(object sender, SwipeListViewOpenStartedEventArgs e)
        {
            Logging.WriteLogEntry("ItemOpenStarted");
            statuslistView.CloseOpenedItems();
            LayoutHelper.RemoveSwipeCallBack(SwipeActionClicked);
            LayoutHelper.SetupSwipeCallBack(SwipeActionClicked, e.Position);
            Cybebex.ConfClass.mre_UpdateStatusRow.Reset();
        }
        /// <summary>
        /// Counterpart of ItemOpenStarted. It removes the callback and lets waiting updates
        /// continue.
        /// </summary>
        private void ItemCloseStarted(object sender, SwipeListViewCloseStartedEventArgs e)
        {
            Logging.WriteLogEntry("Closed");
            LayoutHelper.RemoveSwipeCallBack(SwipeActionClicked);
            Cybebex.ConfClass.mre_UpdateStatusRow.Set();
        }

        /// <summary>
        /// Clears the selection on the swipe list and resets each visible child's selected and
        /// pressed state. ChildCount covers only the rows currently drawn.
        /// </summary>
        void SetListViewNoitemselected()
        {
            (this.statuslistView).ClearChoices();

            for (int lcv = 0; lcv < this.statuslistView.ChildCount; lcv++)
            {
                View bar = this.statuslistView.GetChildAt(lcv);
                bar.Selected = false;
                bar.Pressed = false;
                bar.RefreshDrawableState();
            }
            // Refreshes the data before requesting a new layout, then moves focus to the device
            // box area.
            UpdateStatus();
            this.statuslistView.RequestLayout();
            this.devicelayout.RequestFocus();
        }

        /// <summary>
        /// A tap on a row's back view closes the open rows and moves focus to the hidden field.
        /// </summary>
        private void BackViewClicked(object sender, SwipeListViewClickedEventArgs e)
        {
            Logging.WriteLogEntry("Backviewclicked");
            statuslistView.CloseOpenedItems();
            editInvisibleFocusHolder.InputType = Android.Text.InputTypes.Null;
            editInvisibleFocusHolder.RequestFocus();
        }

        /// <summary>
        /// Called through LayoutHelper's swipe callback with an action type and the row position.
        /// The row is read from the current adapter, so the position must refer to the adapter that
        /// was set when the row was opened.
        /// </summary>
        void SwipeActionClicked(int type, int position)
        {
            bool ok = true;
            string errmsg = string.Empty;
            // Throws if the adapter has changed and no longer has this position.
            TeltaLix.MobComm.StatusRow sr = this.statusadapter.items[position];
            switch (type)
            {
                // Types 10, 6 and 7 only close the row.
                case 10:
                    CloseAndRemoveSwipe(position);
                    break;
                // Types 4 and 2 run the row's menu at once, without the confirmation dialog, then
                // close the row.
                case 4:
                    ExecuteMenuObject(sr, position, false);
                    CloseAndRemoveSwipe(position);
                    break;
                case 2:
                    ExecuteMenuObject(sr, position, false);
                    CloseAndRemoveSwipe(position);
                    break;
                // Types 5 and 3 open the command menu for the row's mother status on the UI
                // thread.
                case 5:
                    ((Activity)context).RunOnUiThread(() =>
                    {
                        Cybebex.AndroidHelpers.StartCommandMenuFromMotherstat(context, sr.motherstatus);
                    });
                    CloseAndRemoveSwipe(position);
                    break;
                case 3:
                    ((Activity)context).RunOnUiThread(() =>
                    {
                        Cybebex.AndroidHelpers.StartCommandMenuFromMotherstat(context, sr.motherstatus);
                    });
                    CloseAndRemoveSwipe(position);
                    break;
                case 6:
                    CloseAndRemoveSwipe(position);
                    break;
                // Types 32 and 33 call LoginLogoutAllICD with true and false. They show an error
                // message on failure and, unlike the other types, leave the row open.
                case 32:
                    if (!ConfClass.LoginLogoutAllICD(true, ref errmsg))
                        MessageBox.Show(context, errmsg);
                    break;
                case 33:
                    if (!ConfClass.LoginLogoutAllICD(false, ref errmsg))
                        MessageBox.Show(context, errmsg);
                    break;
                // Types 11 and 12 close the row first and then end or prolong the meeting.
                case 11:
                    CloseAndRemoveSwipe(position);
                    ConfClass.EndMeeting();
                    break;
                case 12:
                    CloseAndRemoveSwipe(position);
                    ConfClass.ProlongMeeting();
                    break;
                // Types 8 and 9 set LOCATIONON to "0" and "1". Background services are rechecked
                // on the UI thread only while the service binder is bound.
                case 8:
                    ConfClass.SetConfvarGen("LOCATIONON", "0");
                    ((Activity)context).RunOnUiThread(() =>
                    {
                        if (AndroidHelpers.binder != null && AndroidHelpers.isBound)
                        {
                            BackgroundServiceHelper.CheckServicesStartStop();
                        }
                    });
                    CloseAndRemoveSwipe(position);
                    break;
                case 7:
                    CloseAndRemoveSwipe(position);
                    break;
                case 9:
                    ConfClass.SetConfvarGen("LOCATIONON", "1");
                    ((Activity)context).RunOnUiThread(() =>
                    {
                        if (AndroidHelpers.binder != null && AndroidHelpers.isBound)
                        {
                            BackgroundServiceHelper.CheckServicesStartStop();
                        }
                    });
                    CloseAndRemoveSwipe(position);
                    break;
                // Type 26 opens navigation and type 25 opens a geo URI. A comma in the coordinates
                // becomes a dot, so gpslat "59,33" and gpslong "18,06" give "geo:59.33,18.06".
                case 26:
                    var navigationintent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("google.navigation:q=" + vstatus.gpslat.Replace(",", ".") + "," + vstatus.gpslong.Replace(",", ".")));
                    context.StartActivity(navigationintent);
                    CloseAndRemoveSwipe(position);
                    break;
                case 25:
                    Android.Net.Uri geouri = Android.Net.Uri.Parse("geo:" + vstatus.gpslat.Replace(",", ".") + "," + vstatus.gpslong.Replace(",", "."));
                    Intent mapIntent = new Intent(Intent.ActionView, geouri);
                    context.StartActivity(mapIntent);
                    CloseAndRemoveSwipe(position);
                    break;
                // Types 28 and 31 pass the current InOffice value to EditQikRule. The flag is 1
                // when InOffice is 1 and 0 otherwise, and the text is the translation of
                // geninoffice or genoutofoffice.
                case 28:
                case 31:
                    string adonothing = (vstatus.InOffice == 1) ? Cybebex.StringExtensions.translate("geninoffice") : Cybebex.StringExtensions.translate("genoutofoffice");
                    ConfClass.EditQikRule(7, vstatus.InOffice, (vstatus.InOffice == 1) ? 1 : 0, adonothing, ref errmsg, (us) =>
                    {
                    });
                    CloseAndRemoveSwipe(position);
                    break;
                // A geofence is created or edited only for a valid location. An error is shown on
                // the UI thread.
                case 29:
                    if (MapHelper.ValidLocation(vstatus))
                    {
                        if (!ConfClass.CreateEditGeoFence(vstatus, ref errmsg))
                            ((Activity)context).RunOnUiThread(() =>
                            {
                                MessageBox.Show(context, errmsg);
                            });
                    }
                    CloseAndRemoveSwipe(position);
                    break;
                // Any type not listed closes the row and reports an error through the !ok branch
                // below.
                default:
                    CloseAndRemoveSwipe(position);
                    errmsg = "Unknonw swipeaction";
                    ok = false;
                    break;
            }
            // Only the default case clears ok. The other cases show their own errors.
            if (!ok)
            {
                ((Activity)context).RunOnUiThread(() =>
                {
                    MessageBox.Show(context, errmsg);
                }); 
            }
            // Rebuilds the adapter from the current status so the list reflects the action, then
            // redraws.
            UpdateStatusList();
            this.statuslistView.RefreshDrawableState();
            statusadapter.NotifyDataSetChanged();
        }

        private void HandleFrontViewClicked(object sender, SwipeListViewClickedEventArgs e)
        {
            HandleListClick(e.Position);
        }

        /// <summary>
        /// Front-view taps and list item clicks both end here. Position indexes the current
        /// adapter's items.
        /// </summary>
        void HandleListClick(int position)
        {
            var item = statusadapter.items[position];

            ShowStatusDetailsDetails(item, position);
        }

            /// <summary>
            /// Does nothing for a null menu. A menu whose action has form items is run through the
            /// form flow. Any other menu goes to HandleReq, and only the reply "OK" removes the row
            /// locally; any other reply is shown as an error.
            /// </summary>
            public void doExecuteMenuObject(GartaTec.ClientMenu.menu removemenu, int position)
            {
                if (removemenu != null)
                {
                    if (removemenu.action != null && removemenu.action.formitem != null && removemenu.action.formitem.Length > 0)
                    {
                        LayoutHelper.ExecuteOneMenuItemWithForms(removemenu);
                    }
                    else
                    {
                        string err = HandleRequest.HandleReq(ref removemenu);
                        if (err.Equals("OK"))
                        {
                            // Removes the row in the adapter right away instead of waiting for the
                            // next status update to drop it.
                            statusadapter.items.RemoveAt(position);
                            statusadapter.NotifyDataSetChanged();
                        }
                        else
                        {
                            MessageBox.Show(context, err);
                        }
                    }
                }
            }

            /// <summary>
            /// Picks the menu to run from the row's status type and builds a confirmation text.
            /// With ask true the user confirms first; otherwise it runs at once. For a status type
            /// other than 1, 2 or 16 the menu stays null, so the dialog still appears but
            /// confirming does nothing.
            /// </summary>
            public void ExecuteMenuObject(TeltaLix.MobComm.StatusRow sr, int position, bool ask = true)
            {
                string action = "hanvisa24";
                string corenamesString = "Menu not found";
                string description = "";
                GartaTec.ClientMenu.menu removemenu = null;

                // The three cases differ in the mother status and the boolean and forward
                // arguments passed to GetMenuByMotherStat. corenamesString keeps "Menu not found"
                // if no menu comes back.
                switch (sr.statustype)
                {
                    case 1:
                        action = "hanvisa24";
                        removemenu = LoadMenu.GetMenuByMotherStat(sr.motherstatus, 1, 0, 0);
                        if (removemenu != null)
                            corenamesString = Cybebex.StringExtensions.translate(removemenu.str_resource);
                        break;
                    case 2:
                        action = "vidarekoppling24";
                        removemenu = LoadMenu.GetMenuByMotherStat(2, true, sr.forwardtype, sr.forwardsubtype);
                        if (removemenu != null)
                            corenamesString = Cybebex.StringExtensions.translate(removemenu.str_resource);
                        break;
                    case 16:
                        action = "transfer";
                        removemenu = LoadMenu.GetMenuByMotherStat(24, false, 0, 0);
                        if (removemenu != null)
                            corenamesString = Cybebex.StringExtensions.translate(removemenu.str_resource);
                        break;
                }
                // Trim removes the join space when descpara is empty, so desc "Lunch" and descpara
                // "" give "Lunch". The question then reads corenamesString + " " + "Lunch?".
                description = sr.desc + " " + sr.descpara;
                description = description.Trim();
                // The action string goes to YesNo as its last argument, and the callback runs the
                // chosen menu for the same position.
                if (ask)
                {
                    MessageBox.YesNo(context, theinflater, (sender, args) =>
                    {
                        doExecuteMenuObject(removemenu, position);
                    }, null, corenamesString + " " + description + "?",action);
                }
                else
                    doExecuteMenuObject(removemenu, position);
            }

        /// <summary>
        /// Dispatches a row tap by status type. Most cases open an activity, popup or menu and
        /// return. Types not handled in the switch fall through to the end, where own-status rows
        /// open their swipe actions.
        /// </summary>
        public void ShowStatusDetailsDetails(TeltaLix.MobComm.StatusRow sr, int position)
            {
                if (sr == null)
                    return;
                switch (sr.statustype)
                {
                    // A chat row opens the chat overview tab for the own status, and a chat with
                    // this colleague otherwise.
                    case 6:
                        if (sr.mystatus)
                            this.StartChatOverview();
                        else
                            this.StartChatCollegue();
                        return;

                    // Own status only. The boolean passed to GetMenuByMotherStat is true when
                    // MobileTwinning is 1.
                    case 8:
                        if (!sr.mystatus)
                            return;
                        bool supersupervisor = false;
                        if (vstatus.MobileTwinning != null && vstatus.MobileTwinning.ToInt() == 1)
                        {
                            supersupervisor = true;
                        }
                        StartMenuAction(LoadMenu.GetMenuByMotherStat(12, supersupervisor, 0, 0), sr);
                        return;
                    // Opens the store page for this package. If no activity handles the market
                    // scheme, the same page is opened over https.
                    case 14:
                        string appname = CybebexAppInfo.PackageName;
                        try
                        {
                            this.StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse("market://details?id=" + appname)));
                        }
                        catch (ActivityNotFoundException)
                        {
                            this.StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse("https://play.google.com/store/apps/details?id=" + appname)));
                        }
                        return;
                    // Own status only. It opens the voicemail activity when
                    // VOICEMAILFILESSUPPORTED is set, and a menu request otherwise.
                    case 9:
                        if (!sr.mystatus)
                            return;
                        if (Cybebex.StringExtensions.GetConfBool("VOICEMAILFILESSUPPORTED"))
                        {
                            Intent voicemail = new Intent(context, typeof(IVRVoicemail));
                            IVRVoicemail.us = this.vstatus;
                            this.StartActivity(voicemail);
                        }
                        else
                        {
                            StartMenuAction(LoadMenu.GetMenuByMotherStat(16, false, 0,0), sr);
                        }
                        return;
                    // The target activity gets the status through its static field, which is set
                    // before StartActivity. Types 4 and 9 do the same.
                    case 3:
                        Intent hgr = new Intent(context, typeof(HuntGroups));
                        HuntGroups.us = this.vstatus;
                        this.StartActivity(hgr);
                        return;

                    case 4:
                        Intent caluintent = new Intent(context, typeof(Calendar));
                        Calendar.us = this.vstatus;
                        this.StartActivity(caluintent);
                        return;
                    // For the own status, the map opens only when LOCATIONON is set and the
                    // location is valid; otherwise the row's swipe actions open. A colleague row
                    // always goes to the map.
                    case 5:
                        if (sr.mystatus)
                        {
                            if (Cybebex.StringExtensions.GetConfBool("LOCATIONON") && MapHelper.ValidLocation(vstatus))
                            {
                            }
                            else
                            {
                                statuslistView.OpenAnimate(position);

                                LayoutHelper.RemoveSwipeCallBack(SwipeActionClicked);
                                LayoutHelper.SetupSwipeCallBack(SwipeActionClicked, position);
                                return;
                            }
                        }
                        Intent allmaps = null;
                        // MAPPROVIDER picks between the two map activities. Each receives the
                        // status through its static field before it starts.
                        if (StringExtensions.GetConfInt("MAPPROVIDER") == (int)TeltaLix.MobComm.MapTypes.mapbox)
                        {
                            allmaps = new Intent(context, typeof(ColleguesAllMapMB));
                            ColleguesAllMapMB.vstatus = this.vstatus;
                        }
                        else
                        {
                            allmaps = new Intent(context, typeof(ColleguesAllMap));
                            ColleguesAllMap.vstatus = this.vstatus;
                        }
                        ((Activity)context).RunOnUiThread(() =>
                        {
                            context.StartActivity(allmaps);
                        });
                        return;
                    // Opens the call log with filter 1 and asks it to reset the missed-call count.
                    case 10:
                        Intent calllog = new Intent(context, typeof(CallLog));
                        CallLog.historyfilter = 1;
                        CallLog.resetmissedcalls = true;
                        ((Activity)context).RunOnUiThread(() =>
                        {
                            context.StartActivity(calllog);
                        });
                        return;
                    // Opens a chooser for an email to this status's address. Type 11 shows the
                    // phone number popup instead.
                    case 12:
                        var email = new Intent(Intent.ActionSendto, Android.Net.Uri.FromParts("mailto", this.vstatus.email, null));
                        context.StartActivity(Intent.CreateChooser(email, "Send email..."));
                        return;
                    case 11:
                      ColleguePopup.ShowPhoneNumbers(context, vstatus);
                        return;
                    // Runs the row's menu without asking. In a colleague view the flag is also
                    // cleared and the screen refreshed, so the row built from it disappears.
                    case 16:
                        ExecuteMenuObject(sr, position, false);
                        if (!mystatus)
                        {
                            IncomingCall = false;
                            UpdateStatus();
                        }
                        return;
                    // Own status only. It sends 2 when InOffice is 1 and 1 otherwise, and shows a
                    // short toast when the response is not "OK".
                    case 15:
                        if (!sr.mystatus)
                            return;
                        if (vstatus.InOffice == 1)
                        {
                            ConfClass.ToggleInOffice(2, (userstatus) => 
                            {
                                if (userstatus != null && userstatus.response != null && !userstatus.response.Equals("OK"))
                                    MessageBox.Toasta(context, userstatus.response, ToastLength.Short);
                            });
                        }
                        else
                        {
                            ConfClass.ToggleInOffice(1, (userstatus) =>
                            {
                                if (userstatus != null && userstatus.response != null && !userstatus.response.Equals("OK"))
                                    MessageBox.Toasta(context, userstatus.response, ToastLength.Short);
                            });
                        }
                        return;

            }
                // Reached by own-status rows whose type has no case above. It opens the swipe
                // actions for the row and points the swipe callback at it.
                if (sr.mystatus)
                {
                    statuslistView.OpenAnimate(position);

                    LayoutHelper.RemoveSwipeCallBack(SwipeActionClicked);
                    LayoutHelper.SetupSwipeCallBack(SwipeActionClicked, position);
                }
            }

        /// <summary>
        /// Redraws the whole screen from vstatus: picture, name block, status list and device bar.
        /// It must run on the UI thread. pos collects the steps reached so the log shows where a
        /// failure happened.
        /// </summary>
        private void UpdateStatus()
        {
            string pos = "Start";

            if (vstatus == null)
                return;
            // Hooks the location-updated event once per status object. Because UserStatusReceived
            // can replace vstatus, each new object gets its own hook, and locWiredUp stops a
            // second one.
            if (!vstatus.locWiredUp && vstatus.locUpdated == null)
            {
                    vstatus.locUpdated += (locationtext) =>
                    {
                        ((Activity)context).RunOnUiThread(() =>
                        {
                            UpdateStatus();
                        });
                    };
                vstatus.locWiredUp = true;
            }
            try
            {
                // The picture is drawn before the wait, outside the section guarded by
                // mre_StatusUpdate.
                UpdateUserImage();
                pos += " WaitOne";
                // Waits at most UpdateStatusRowTime for a refresh already running. On timeout the
                // refresh goes ahead anyway, because the result is not checked.
                mre_StatusUpdate.WaitOne(UpdateStatusRowTime);
                pos += " Reset";
                // Holds other callers until Set below or in the catch block.
                mre_StatusUpdate.Reset();
                pos += " SetNameAndDepartment";
                SetNameAndDepartment();
                pos += " UpdateStatusList";
                UpdateStatusList();

                // The device box row is hidden when SetStatusBar returns false.
                if (AndroidHelpers.SetStatusBar(context, vstatus, devicelayout, ShowInfoClick))
                    this.linearLayoutDeviceBoxes.Visibility = ViewStates.Visible;
                else
                    this.linearLayoutDeviceBoxes.Visibility = ViewStates.Gone;


                pos += " Set";
                mre_StatusUpdate.Set();
                pos += " Done";
            }
            catch (Exception ex)
            {
                // The log shows the trail, for example "Updatestatus Start WaitOne Reset
                // SetNameAndDepartment UpdateStatusList" plus the message when the status bar step
                // throws. The event is set again so later refreshes do not wait out the timeout.
                Logging.WriteLogEntry("Updatestatus " + pos + " " + ex.Message);
                mre_StatusUpdate.Set();
            }
        }

        /// <summary>
        /// Event-handler form that shows the current network name in a message box on the UI
        /// thread.
        /// </summary>
        public void ShowNetWorkInfo(object sender, EventArgs args)
        {
            ((Activity)context).RunOnUiThread(() =>
            {
                MessageBox.Show(context, vstatus.currentnetworkname);
            });
        }

        /// <summary>
        /// Shows the dialing direction, name and number as text, and shows nothing when that text
        /// is blank.
        /// </summary>
        public void ShowDialing(object sender, EventArgs args)
        {
            string dialoggtext = TeltaLix.MobComm.GetOnHookOffText(vstatus.dialingdirection.ToInt(), vstatus.dialingname, vstatus.dialingnumber);
            if (!string.IsNullOrWhiteSpace(dialoggtext))
                MessageBox.Show(context, dialoggtext);
        }

        /// <summary>
        /// The button's Tag must be a boxed int key into devicebox.m. The lookup, the request,
        /// SaveMyStatus and the wait all happen inside the DeviceStatusBoxClientMenuSync lock.
        /// </summary>
        public void StartDeviceMenuAction(object sender, EventArgs args)
        {
            Button b = (Button)sender;
                GartaTec.ClientMenu.menu unrefmenu = null;
                lock (Cybebex.ConfClass.DeviceStatusBox.DeviceStatusBoxClientMenuSync)
                {

                    if (ConfClass.devicebox.m.TryGetValue((int)b.Tag, out unrefmenu))
                    {


                        if (unrefmenu != null)
                        {
                            HandleRequest.HandleReq(ref unrefmenu);
                            ConfClass.SaveMyStatus();

            // Blocks the calling thread, while the lock is held, for up to UpdateStatusRowTime
            // when a swipe row is open, then posts a refresh.
            Cybebex.ConfClass.mre_UpdateStatusRow.WaitOne(UpdateStatusRowTime);

                            ((Activity)context).RunOnUiThread(() =>
                            {

                                    UpdateStatus();
                            });
                        }
                    }
                }
        }

        /// <summary>
        /// Runs a menu request, saves the status and refreshes once the row event is signaled or
        /// its timeout has passed. A null menu does nothing. The row argument is not read.
        /// </summary>
        public void StartMenuAction(GartaTec.ClientMenu.menu menu, TeltaLix.MobComm.StatusRow sr)
        {
            if (menu != null)
            {
                           HandleRequest.HandleReq(ref menu);

                            ConfClass.SaveMyStatus();

            Cybebex.ConfClass.mre_UpdateStatusRow.WaitOne(UpdateStatusRowTime);

                            ((Activity)context).RunOnUiThread(() =>
                            {

                                UpdateStatus();
                            });
                        }
        }


        public void StartChatOverview(object sender, EventArgs args)
        {
        }

        public void StartChatCollegue(object sender, EventArgs args)
        {
            Android.Content.Intent chatoverview = new Intent(context, typeof(Chat));
            Chat.us = this.vstatus;
            context.StartActivity(chatoverview);
        }
        /// <summary>
        /// Switches the main activity to the chat overview tab. The event-handler overloads above
        /// and below have the same role for click wiring.
        /// </summary>
        public void StartChatOverview()
        {
            MainActivityHelper.ChangeTab((int)navitemypes.NavigationItemTypesAndroid.Chatoverview, "", "");
        }

        public void StartChatCollegue()
        {
            Android.Content.Intent chatoverview = new Intent(context, typeof(Chat));
            Chat.us = this.vstatus;
            context.StartActivity(chatoverview);
        }

        /// <summary>
        /// Builds the device box row directly from ConfClass.devicebox. It creates the box data
        /// once if it is missing and returns when it still cannot be made.
        /// </summary>
        void SetStatusBar()
        {
            if (Cybebex.ConfClass.devicebox == null || Cybebex.ConfClass.devicebox.m == null)
                Cybebex.ConfClass.SetStatusBoxes(vstatus);
            if (Cybebex.ConfClass.devicebox == null || Cybebex.ConfClass.devicebox.m == null)
                return;

            int count = 0;

            int dbpanelheight = 10;

            // Clearing first keeps repeated calls from adding duplicate boxes.
            devicelayout.RemoveAllViews();

            // Each entry becomes a vertical pair: a 50 dp square button with the status image and
            // a strip 10 px high below it, colored from the key and the availability of vstatus.
            foreach (var p in Cybebex.ConfClass.devicebox.m)
            {
                LinearLayout bl = new LinearLayout(context);
                bl.LayoutParameters = new LinearLayout.LayoutParams(-2, -2);
                bl.Orientation = Orientation.Vertical;

                // LayoutParams of -2 are Android's WRAP_CONTENT.
                Button ibuttondevice = new Button(context);
                int w = 0;
     
                int gw = Cybebex.LayoutHelper.FromDp(context, 50);
                w = gw;

                ibuttondevice.LayoutParameters = new LinearLayout.LayoutParams(w, w);
                ibuttondevice.Background = null;
                // Buttons start disabled with the key as Tag. They become clickable only when
                // Infotext returns text, which then replaces the Tag so ShowInfoClick can cast it
                // to string.
                ibuttondevice.Enabled = false;
                ibuttondevice.Tag = p.Key;

                LinearLayout dbp = new LinearLayout(context);

                dbp.LayoutParameters = new LinearLayout.LayoutParams(w, dbpanelheight);
                dbp.SetBackgroundColor(LayoutHelper.AvailaBilityColorDeviceBox(p.Key, this.vstatus.AvailableReason, this.vstatus.Available.ToInt()));
                dbp.Orientation = Orientation.Horizontal;


                string devicestatusimage = "";
                string corenamesstring = "";
                // Returns the info text for this key and status. When it is blank the button stays
                // disabled.
                string infotext = Cybebex.ConfClass.DeviceStatusBox.Infotext(p.Key, vstatus);

                // Each key chooses an image function fed from a different status field or
                // configuration value. A key not listed here leaves the image empty, so no box is
                // added.
                switch (p.Key)
                {
                    case 3:
                        devicestatusimage = TeltaLix.MobComm.GetSoundProfileImage(vstatus.PhoneSoundProfile.ConvToInt(), 5);
                        if (!string.IsNullOrWhiteSpace(infotext))
                        {
                            ibuttondevice.Enabled = true;
                            ibuttondevice.Tag = infotext;
                            ibuttondevice.Click += new EventHandler(this.ShowInfoClick);
                        }
                        break;
                    case 9:
                        devicestatusimage = TeltaLix.MobComm.GetOnlineOfflineMCBImage(vstatus.Online.ConvToInt(), 5);
                        if (!string.IsNullOrWhiteSpace(infotext))
                        {
                            ibuttondevice.Enabled = true;
                            ibuttondevice.Tag = infotext;
                            ibuttondevice.Click += new EventHandler(this.ShowInfoClick);
                        }
                        break;
                    case 10:
                        devicestatusimage = TeltaLix.MobComm.GetOnHookOffHookImage(vstatus.dialing.ConvToInt(), 5);
                        if (!string.IsNullOrWhiteSpace(infotext))
                        {
                            ibuttondevice.Enabled = true;
                            ibuttondevice.Tag = infotext;
                            ibuttondevice.Click += new EventHandler(this.ShowInfoClick);
                        }
                        break;
                    case 11:
                            devicestatusimage = TeltaLix.MobComm.GetDirectorySourceImage(MConvert.ConvToInt((double)vstatus.UserType), 5);
                            if (!string.IsNullOrWhiteSpace(infotext))
                            {
                                ibuttondevice.Enabled = true;
                                ibuttondevice.Tag = infotext;
                                ibuttondevice.Click += new EventHandler(this.ShowInfoClick);
                            }
                            break;
                        case 12:
                            devicestatusimage = TeltaLix.MobComm.GetFavouriteSourceImage(vstatus.favourite, 5);

                            if (!string.IsNullOrWhiteSpace(infotext))
                            {
                                ibuttondevice.Enabled = true;
                                ibuttondevice.Tag = infotext;
                                ibuttondevice.Click += new EventHandler(this.ShowInfoClick);
                            }

                            break;

                        case 4:
                        devicestatusimage = TeltaLix.MobComm.GetBatteryStatusImage(vstatus.BatteryStatus.ConvToInt(), 5);
                        if (!string.IsNullOrWhiteSpace(infotext))
                        {
                            ibuttondevice.Enabled = true;
                            ibuttondevice.Tag = infotext;
                            ibuttondevice.Click += new EventHandler(this.ShowInfoClick);
                        }
                        break;
                    case 1:
                        devicestatusimage = TeltaLix.MobComm.GetHiddenNumberImage(vstatus.hiddennumber.ConvToInt(), 5);
                        if (!string.IsNullOrWhiteSpace(infotext))
                        {
                           ibuttondevice.Enabled = true;
                            ibuttondevice.Tag = infotext;
                            ibuttondevice.Click += new EventHandler(this.ShowInfoClick);
                        }
                        break;
                    case 6:
                        devicestatusimage = TeltaLix.MobComm.GetWifiImage(vstatus.Wifi.ConvToInt(), vstatus, 5);
                        if (!string.IsNullOrWhiteSpace(infotext))
                        {
                            ibuttondevice.Enabled = true;
                            ibuttondevice.Tag = infotext;
                            ibuttondevice.Click += new EventHandler(this.ShowInfoClick);
                        }
                        break;
                    case 2:
                        devicestatusimage = TeltaLix.MobComm.GetMobileTwinningImage(vstatus.MobileTwinning.ConvToInt(), 5);
                        if (!string.IsNullOrWhiteSpace(infotext))
                        {
                            ibuttondevice.Enabled = true;
                            ibuttondevice.Tag = infotext;
                            ibuttondevice.Click += new EventHandler(this.ShowInfoClick);
                        }
                        break;
                    case 13:
                        devicestatusimage = TeltaLix.MobComm.GetDeskPhoneInServiceImage(vstatus.DeviceInService, 5);
                        if (!string.IsNullOrWhiteSpace(infotext))
                        {
                            ibuttondevice.Enabled = true;
                            ibuttondevice.Tag = infotext;
                            ibuttondevice.Click += new EventHandler(this.ShowInfoClick);
                        }
                        break;
                        case 14:
                            devicestatusimage = TeltaLix.MobComm.GetPbxConnectorStatusImage(Cybebex.StringExtensions.GetConfInt("PBXCONNECTORENABLED"), 5);
 
                            if (!string.IsNullOrWhiteSpace(infotext))
                            {
                                ibuttondevice.Enabled = true;
                                ibuttondevice.Tag = infotext;
                                ibuttondevice.Click += new EventHandler(this.ShowInfoClick);
                            }
                            break;
                    }

                // Only entries that got an image are added to the layout.
                if (!devicestatusimage.Trim().Equals(""))
                {
                    ibuttondevice.SetBackgroundResource(Cybebex.CybebexRes.getResId(devicestatusimage, context, Cybebex.CybebexRes.ResourceTypes.drawable));
                    ibuttondevice.SetPadding(3, 1, 3, 1);
                    Cybebex.LayoutHelper.setMargins(ibuttondevice, 1, 2, 10, 1);

                    ibuttondevice.Text = corenamesstring;
                    ibuttondevice.Visibility = ViewStates.Visible;
                   bl.AddView(ibuttondevice);
                    bl.AddView(dbp);
                    devicelayout.AddView(bl);
                    count++;
                }
            }
        }

        /// <summary>
        /// Tag must hold the text key set in SetStatusBar. It is translated and shown as a tip
        /// anchored to the button.
        /// </summary>
        private void ShowInfoClick(object sender, EventArgs args)
        {
            Button b = (Button)sender;
            MessageBox.InfoTip(context,Cybebex.StringExtensions.translate((string)b.Tag), b);
        }


        /// <summary>
        /// Draws the picture square at the row height into statususerimage, passing statusline
        /// along.
        /// </summary>
        private void UpdateUserImage()
        {
            Logging.WriteLogEntry("Updating userstatuspicture for " + vstatus.Name);

            AndroidHelpers.SetUserStatusPic(context, vstatus, statususerimage, statusline, LayoutHelper.rowheight, LayoutHelper.rowheight);
        }

        /// <summary>
        /// Rebuilds the adapter from vstatus on each call and attaches it to the list the mode
        /// selected. The row set also depends on the signed-in user's id and IncomingCall.
        /// Exceptions are logged and leave the previous adapter in place.
        /// </summary>
        private void UpdateStatusList()
        {
            try
            {
                // The own status mirrors the live call state. A colleague's flag only ever goes
                // from true to false here, once that colleague's dialing value is no longer 2.
                if (vstatus.MyStatus)
                {
                    IncomingCall = ConfClass.InACall;
                }
                else if (IncomingCall)
                {
                    if (vstatus.dialing.ToInt() != 2)
                        IncomingCall = false;
                }
                // A new adapter is created on every call, so the rows' positions refer to this
                // adapter from here on. That is why SwipeActionClicked reads its row from the
                // current adapter.
                statusadapter = new StatusAdapter(AndroidHelpers.mainactivity, TeltaLix.MobComm.StatusRowTypes.GetStatusRowsFromStatus(vstatus, GartaTec.StatusDataHandler.myuserstatus.userid, IncomingCall), vstatus);
                (this.cstatuslistView).Adapter = statusadapter;
                statusadapter.NotifyDataSetChanged();
                // The callbacks are attached to each new adapter and marshal their work to the UI
                // thread, since the adapter may raise them from another thread.
                statusadapter.refreshadaptercallback += () =>
                {
            ((Activity)context).RunOnUiThread(() =>
            {
                    statusadapter.NotifyDataSetChanged();
            });
                };
                statusadapter.commanderror += (string errmsg) =>
                {
            ((Activity)context).RunOnUiThread(() =>
            {
                        MessageBox.Show(context, errmsg);
            });
                };
            }
            catch (Exception ex)
            {
                Logging.WriteLogEntry("UpdateStatusList " + ex.Message);
            }
        }

        protected void OnListItemDownloadDemoClick(object sender, AdapterView.ItemClickEventArgs e)
        {
        }

        /// <summary>
        /// Writes name, title, extension and mood text only while active and with a status. A null
        /// name clears the field. The enabled state of sharetext is set afterwards, outside the try
        /// and in both modes.
        /// </summary>
        public void SetNameAndDepartment()
        {
            try
            {
                if (isActive && vstatus != null)
                {
                    if (vstatus.Name != null)
                    {
                        statusname.Text = vstatus.Name;
                    }
                    else
                    {
                        statusname.Text = string.Empty;
                    }
                    // Title and extension text come from ConfClass helpers built from the status.
                    department.Text = ConfClass.GetTitle(vstatus);

                    this.extensiontext.Text = ConfClass.GetExtensionText(vstatus);

                        // Mood text is not overwritten while the field has focus.
                        if (vstatus.Moodtext != null && !sharetext.HasFocus)
                    {
                        sharetext.Text = vstatus.Moodtext;
                        }
                }
                }
                catch (Exception ex)
                {
                    Logging.WriteLogEntry(ex);
                }
            // Only the own status may be edited. A colleague's mood text is shown read-only.
            if (this.mystatus)
            {
                this.sharetext.Enabled = true;
                this.sharetext.Focusable = true;
            }
            else
            {
                this.sharetext.Enabled = false;
                this.sharetext.Focusable = false;
            }
        }

        /// <summary>
        /// Accepts only updates for the user currently shown, and only while active. The incoming
        /// object replaces vstatus, so its fields are read from here on.
        /// </summary>
        public void UserStatusReceived(TeltaLix.MobComm.UserStatus us)
        {
            if (isActive && vstatus != null && vstatus.userid != null && vstatus.userid.Equals(us.userid))
            {
                vstatus = us;
                // The debug log reports the signed-in user's picture size, not that of the status
                // just received.
                if (GartaTec.StatusDataHandler.myuserstatus.phonebookpic != null)
Logging.WriteLogCurrentDebug("UserStatusReceived " + GartaTec.StatusDataHandler.myuserstatus.phonebookpic.Length);
              else
                Logging.WriteLogCurrentDebug("UserStatusReceived no phonepic ");
            try
                {
                    // Blocks the thread raising the event for up to UpdateStatusRowTime while a
                    // swipe row is open, then posts the refresh to the UI thread.
                    Cybebex.ConfClass.mre_UpdateStatusRow.WaitOne(UpdateStatusRowTime);
                    ((Activity)context).RunOnUiThread(() =>
                    {
                        UpdateStatus();
                    });
                }
                catch (Exception ex)
                {
                    Logging.WriteLogEntry("Update userstatus thread problems " + ex.Message);
                }
            }
        }

        public void LocationChangedCallBack(Android.Locations.Location loc)
        {
        }

        public void LocationInfoCallBack(string mess)
        {
        }



        public const int Messaging = 6;
        public const int HiddenNumber = 7;
        public const int MobileTwinning = 8;
        public const int PBXVoicemail = 9;
    }
}
