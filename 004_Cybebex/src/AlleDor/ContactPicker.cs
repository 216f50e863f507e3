/*
 * Lets the user pick a colleague, one of a colleague's phone numbers or a hunt-group number, and
 * hands the choice back to the calling activity through SetResult. Callers set the static fields
 * (selection mode, titles, icon, ContactFilterType) before starting it. OnCreate reads the intent
 * extras and builds a swipe list over the adapter it shares with the Collegues screen. It also
 * wires the search buttons, which switch between the favourites, department, all and hunt-group
 * lists. A single pick ends at the first tap, or after a number popup. In multiple mode taps
 * toggle entries in usersselected and Back returns them. A small DebugLogin activity checks a
 * typed password before opening the debug menu.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Media;
using TeltaLix;
using static TeltaLix.MobComm;
using GartaTec;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Telephony.Gsm;
using FortySevenDeg.SwipeListView;
using Cybebex;

using Android.Accounts;

using Android.Content.PM;

using Android.Graphics;

using Android.Locations;

using Android.Media;

using Android.Net;

using Android.OS;

using Android.Provider;

using Android.Runtime;

using Android.Speech;

using Android.Telephony.Gsm;

using Android.Text;

using Android.Text.Method;

using Android.Util;

using Android.Views;

using Android.Views.Animations;

using Android.Views.InputMethods;



using Android.Widget;











namespace AlleDor
{
    /// <summary>
    /// AdjustPan moves the window instead of resizing it when the keyboard opens.
    /// LayoutHelper.SetContextTheme in OnCreate may replace the day theme given here with the night
    /// one.
    /// </summary>
    [Activity(Label = "ContactPicker", WindowSoftInputMode = SoftInput.AdjustPan, Theme = "@style/AppThemeDay")]
    public class ContactPicker : Activity,SearchView.IOnQueryTextListener
    {
        /// <summary>
        /// These statics are the caller's configuration and outlive any one instance. ResetPicker
        /// clears the mode, filter type and filter parameter in OnDestroy; title, subtitle and icon
        /// are left as they are.
        /// </summary>
        public static bool multipleselection = false;
        public static string title = "gencontactpicker".translate();
        public static string subtitle = "genpickacontact".translate();
        /// <summary>
        /// Compared with ContactPickerFilters and FilterType values. It decides whether a tap goes
        /// through the phone-number step and whether group members start out checked, and it is
        /// copied onto the shared adapter.
        /// </summary>
        public static int ContactFilterType = 0;
        public static string filterpara = "";
        /// <summary>
        /// Gates OnQueryTextChange: text changes only start a search while this is true.
        /// </summary>
        public static bool insearchmode = false;
        /// <summary>
        /// BackViewClicked moves focus here after closing swiped rows, which takes focus away from
        /// the search box.
        /// </summary>
        EditText editInvisibleFocusHolder;
        /// <summary>
        /// Static so the hunt-group refresh delegate, created once and reused by later instances,
        /// can still clear the search focus.
        /// </summary>
        public static SearchView mSearchView = null;
        public static LinearLayout mSearchBar = null;
        public IMenuItem isearchmenuitem = null;
        /// <summary>
        /// Passed by ref to LayoutHelper.SetupSearchView together with the search bar and filter
        /// layout.
        /// </summary>
        public LinearLayout searchwidget = null;

        // Search Button
        public static Button favouriteserchbut = null;
        /// <summary>
        /// Filled by LayoutHelper.SetupSearchView through ref arguments and may stay null, so
        /// setupSearchView checks each one before adding its Click handler.
        /// </summary>
        public static Button phonebooksearchbut = null;
        public static Button dirsearchbut = null;
        public static Button acdgroupbut = null;


        public DepartmentAndGroupsAdapter departmenandgroupadapter = null;

        public Spinner departmentsandgroups;

        /// <summary>
        /// Shown when a search is submitted and hidden when results arrive; checked for null
        /// because the layout may not contain it.
        /// </summary>
        public static ProgressBar searchprogress;
        /// <summary>
        /// Set by the caller before start; OnCreate uses it as the action bar icon.
        /// </summary>
        public static int iconresid;

        /// <summary>
        /// Read from the "formitemid" extra and echoed back in the result, so the caller can match
        /// the answer to the form item that asked.
        /// </summary>
        private string formitemid;

        /// <summary>
        /// Parsed from the "adapter" intent extra with ToInt.
        /// </summary>
        public int adapter;
        public static SwipeListView listView;

        /// <summary>
        /// The picker has no adapter of its own. It uses Collegues.contactpickeradapter, so
        /// filterpara, multiple, ContactFilterType and SearchString set here stay on that shared
        /// object until ResetPicker clears some of them.
        /// </summary>
        public ColleguesAdapter userAdapter
        {
            get
            {
                return Collegues.contactpickeradapter;
            }
        }

        public ListView listHuntGroups;
        /// <summary>
        /// Created once and kept across picker instances; on reuse its context is switched to the
        /// current activity.
        /// </summary>
        public static HuntGroupsAdapter huntgroupadapter;


        /// <summary>
        /// Takes the group at the clicked position from acdgroupsfixed and opens the number popup.
        /// The chosen number is returned with an empty position, so the result carries a blank
        /// "collegueposition" and no list item is updated.
        /// </summary>
        void HuntGroupsClicked(object sender, AdapterView.ItemClickEventArgs e)
        {
            AcdGroup icdgroup = huntgroupadapter.acdgroupsfixed[e.Position];


            Cybebex.ColleguePopup.PickPhoneNumbers(this, icdgroup, delegate(string number, UserStatus user)
            {
                string phonenumber = number;
                string userid = "";
                SelectionFinished(false, userid, phonenumber);
            });
        }

        /// <summary>
        /// Detaches any earlier click handler first. It builds the adapter on first use, with a
        /// refresh delegate that notifies on the UI thread and clears search focus when
        /// HuntGroupsAdapter.search is blank; later calls only refresh the items. Removing before
        /// adding ItemClick leaves a single subscription however often this runs.
        /// </summary>
        void startICDGroupActivity()
        {
            StopICDGroupActivity();
            try
            {
                if (huntgroupadapter == null)
                {
                    huntgroupadapter = new HuntGroupsAdapter(this, null);
                    huntgroupadapter.handlegroupsrefresh += delegate
                    {
                        RunOnUiThread(() =>
                        {
                            huntgroupadapter.NotifyDataSetChanged();
                            if (string.IsNullOrWhiteSpace(HuntGroupsAdapter.search))
                            {
                                mSearchView.ClearFocus();
                            }
                        });
                    };
                }
                else
                {
                    huntgroupadapter.context = this;
                    huntgroupadapter.UpdateHuntGroupItems();
                }

                listHuntGroups.Adapter = huntgroupadapter;
                listHuntGroups.ItemClick -= HuntGroupsClicked;
                listHuntGroups.ItemClick += HuntGroupsClicked;
            }
            catch (Exception)
            {
                // If building or binding the hunt-group list throws, the current search group
                // falls back to the favourites group.
                currentsearchgroup = ConfClass.search_favouritegroup;
            }
            mSearchView.ClearFocus();
        }
        /// <summary>
        /// Detaches the hunt-group click handler so that list stops answering taps while the
        /// contact list is shown.
        /// </summary>
        void StopICDGroupActivity()
        {
            listHuntGroups.ItemClick -= HuntGroupsClicked;
            if (mSearchView != null)
            {
                mSearchView.ClearFocus();
            }
               
        }

        /// <summary>
        /// The group currently being searched. StartSearching falls back to the favourites group
        /// when it is null, and OnQueryTextChange searches within it.
        /// </summary>
        public static TeltaLix.MobComm.CybebexGroup currentsearchgroup;

        // Contact Search Buttons
        public static Button allsearchbut = null;

        /// <summary>
        /// Keyed by user id and kept in insertion order. OnCreate creates it only in multiple mode,
        /// so it stays null, or holds an earlier instance's picks, in single mode.
        /// </summary>
        public static TeltaLix.OrderedDictionary<string, UserStatus> usersselected;


        public static AlertDialog alertdialog;


        protected override void OnCreate(Bundle bundle)
        {
            // Order matters: the group filter is set on the adapter before any search starts, and
            // the list must exist before its adapter, choice mode and handlers are set.
            base.OnCreate(bundle);
            LayoutHelper.SetContextTheme(this, "AppThemeDay", "AppThemeNight");
            string adapter_index = null;

            if (ContactFilterType == ContactPickerFilters.MESSAGEGROUPEDIT)
            {
                // Only the message group editor's filter uses a group id; it becomes the adapter's
                // filter parameter before any search starts.
                string grupid = Intent.GetStringExtra("groupid");
                userAdapter.filterpara = grupid;
            }
            // May be null; SelectionFinished then leaves "formitemid" out of the result.
            formitemid = Intent.GetStringExtra("formitemid");
            adapter_index = Intent.GetStringExtra("adapter");
            adapter = adapter_index.ToInt();
            // Title and subtitle come from the static fields the caller set, not from the intent.
            this.ActionBar.Title = title;
            this.ActionBar.Subtitle = subtitle;
            this.ActionBar.SetIcon(iconresid);



            // Reuses the Collegues screen layout; every view is looked up by resource name through
            // CybebexRes.getResId.
            SetContentView(CybebexRes.getResId("Collegues", this, CybebexRes.ResourceTypes.layout));
            editInvisibleFocusHolder = FindViewById<EditText>(CybebexRes.getResId("editInvisibleFocusHolder", this, CybebexRes.ResourceTypes.id));

            listView = FindViewById<SwipeListView>(CybebexRes.getResId("listcollegues", this, CybebexRes.ResourceTypes.id));

            // SetupListView looks the list up again and attaches the swipe event handlers to it.
            SetupListView();
            
            listHuntGroups = FindViewById<ListView>(CybebexRes.getResId("listHuntGroups", this, CybebexRes.ResourceTypes.id));
            LayoutHelper.SetListViewDivider(this, listView);
            LayoutHelper.SetListViewDivider(this, listHuntGroups);

            //setup searchview
            mSearchBar = FindViewById<LinearLayout>(CybebexRes.getResId("searchBar", this, CybebexRes.ResourceTypes.id));
            LinearLayout l = FindViewById<LinearLayout>(CybebexRes.getResId("searchfilters", this, CybebexRes.ResourceTypes.id));
            mSearchView = FindViewById<SearchView>(CybebexRes.getResId("mSearchView", this, CybebexRes.ResourceTypes.id));
            searchwidget = FindViewById<LinearLayout>(CybebexRes.getResId("searchwidget", this, CybebexRes.ResourceTypes.id));

            // Which filter buttons come back, and whether they are null, depends on
            // ContactFilterType.
            LayoutHelper.SetupSearchView(this, ref mSearchBar, ref l, ref searchwidget, ref mSearchView,
                ref favouriteserchbut, ref dirsearchbut, ref allsearchbut, ref acdgroupbut, ContactFilterType);

            // The spinner starts hidden and only shows between a search being submitted and its
            // results arriving.
            searchprogress = FindViewById<ProgressBar>(CybebexRes.getResId("searchprogress", this, CybebexRes.ResourceTypes.id));
            if (searchprogress != null)
                searchprogress.Visibility = ViewStates.Gone;

            listView.Adapter = userAdapter;
            listView.Clickable = true;
            listView.Focusable = true;
            listView.FocusableInTouchMode = true;
            userAdapter.multiple = multipleselection;
            if (multipleselection)
            {
                // A fresh dictionary on each OnCreate, so picks from an earlier picker are not
                // carried over.
                usersselected = new TeltaLix.OrderedDictionary<string, UserStatus>();
                listView.ChoiceMode = ChoiceMode.Multiple;
                // The message group editor lists the group's members, all of them picked to begin with.
                if (ContactFilterType == ContactPickerFilters.MESSAGEGROUPEDIT)
                    foreach (UserStatus member in StatusDataHandler.colleguesstatus.Filter("", ContactFilterType, userAdapter.filterpara, 1))
                    {
                        // The position is the dictionary's count before Add. The first member
                        // checks row 0, the second row 1, and so on, in the order Filter returns
                        // them.
                        listView.SetItemChecked(usersselected.Count, true);
                        usersselected.Add(member.userid, member);
                    }
            }
            if (!multipleselection)
            {
                listView.ChoiceMode = ChoiceMode.Single;
                // Same single-selection logic as HandleListClick, attached to the plain ItemClick
                // event; swipe-list front-view taps go through HandleListClick.
                listView.ItemClick += delegate(object sender, AdapterView.ItemClickEventArgs e)
                {
                    Logging.WriteLogEntry("ContactPicker listView.ItemClick");
                    string clicked_userid = ""; 
                    UserStatus us = userAdapter.GetItemAtPosition(e.Position);
                    // FindMatchingPhoneNumber counts the numbers that match the current search and
                    // writes the last match into clicked_userid, which therefore holds a number,
                    // not an id.
                    if (ContactFilterType == ContactPickerFilters.USERSWITHPHONENUMBER || ContactFilterType == ContactPickerFilters.SEARCHBYPHONENUMBER || ContactFilterType == ContactPickerFilters.ONLYEXTENSIONS) //Pick the phonenumber if needed
                    {
                        // Example: search "12", mobile "0123" and extension "412" give a count of
                        // 2, so a popup asks which number to use. With one match the count is 1
                        // and the picker closes with that number.
                        if (FindMatchingPhoneNumber(userAdapter.SearchString, us, ref clicked_userid) > 1 && HasMultiplePhoneNumbers(us))  // More than one number and more than one number to select from
                        {
                            SelectPhoneNumber(us, false, e.Position.ToString());
                            return; //Dont close activity now, dine when returning; we got multiple phone numbers
                        }
                    }
                    if (ContactFilterType == ContactPickerFilters.USERSWITHPHONENUMBER || ContactFilterType == ContactPickerFilters.SEARCHBYPHONENUMBER || ContactFilterType == ContactPickerFilters.ONLYEXTENSIONS)
                    {
                        SelectionFinished(false, e.Position.ToString(), clicked_userid);
                        Finish();
                    }
                    else
                    {
                        SelectionFinished(false, e.Position.ToString());
                        Finish();
                    }
                };
            }
            userAdapter.ListviewHeight = listView.Height;
            userAdapter.ContactFilterType = ContactFilterType;
            // This handler is added to a static event on every OnCreate and removed in OnDestroy.
            UserStatuses.searchdatasubmittedcontactpick -= SearchDataSubmittedCP;
            // Removing first keeps a single subscription on the static event. The matching results
            // event is subscribed the same way in setupSearchView.
            UserStatuses.searchdatasubmittedcontactpick += SearchDataSubmittedCP;
            // setupSearchView starts a favourites search and ends by activating the favourites
            // filter.
            setupSearchView();
            // For the all-colleagues filter, the favourites search just started is replaced by a
            // search in a freshly built message-group-edit group with an empty string.
            if (ContactFilterType == (int)FilterType.AllCollegues)
            {
                currentsearchgroup = CretaeMessageGroupEditGroup();
                userAdapter.StartSearch("", currentsearchgroup);
            }
        }
        /// <summary>
        /// Front-view taps on the swipe list pass only the row position on.
        /// </summary>
        void HandleFrontViewClicked(object sender, SwipeListViewClickedEventArgs e)
        {
            HandleListClick(e.Position);
        }

        /// <summary>
        /// In multiple mode a tap only toggles; in single mode it may open the number popup, and
        /// otherwise returns the row position (plus a number for number filters) and closes.
        /// </summary>
        void HandleListClick(int position)
        {
            Logging.WriteLogEntry("ContactPicker listView.ItemClick");
            string clicked_userid = "";
            UserStatus us = userAdapter.GetItemAtPosition(position);
            if (multipleselection)
            {
                // A tap picks or drops the contact; Back returns the picked ones.
                if (!usersselected.Remove(us.userid))
                    usersselected.Add(us.userid, us);
                // The checked state follows membership: a first tap adds and checks the row, a
                // second removes and unchecks it.
                listView.SetItemChecked(position, usersselected.ContainsKey(us.userid));
                return;
            }
            if (ContactFilterType == ContactPickerFilters.USERSWITHPHONENUMBER || ContactFilterType == ContactPickerFilters.SEARCHBYPHONENUMBER || ContactFilterType == ContactPickerFilters.ONLYEXTENSIONS) //Pick the phonenumber if needed
            {
                if (FindMatchingPhoneNumber(userAdapter.SearchString, us, ref clicked_userid) > 1 && HasMultiplePhoneNumbers(us))  // More than one number and more than one number to select from
                {
                    SelectPhoneNumber(us, false, position.ToString());
                    return; //Dont close activity now, dine when returning; we got multiple phone numbers
                }
            }
            if (ContactFilterType == ContactPickerFilters.USERSWITHPHONENUMBER || ContactFilterType == ContactPickerFilters.SEARCHBYPHONENUMBER || ContactFilterType == ContactPickerFilters.ONLYEXTENSIONS)
            {
                SelectionFinished(false, position.ToString(), clicked_userid);
                Finish();
            }
            else
            {
                SelectionFinished(false, position.ToString());
                Finish();
            }
        }


        /// <summary>
        /// Registered by ItemOpenStarted through LayoutHelper.SetupSwipeCallBack for the opened
        /// row. Type picks the action, and the list is redrawn and the adapter refreshed after each
        /// one.
        /// </summary>
        private void SwipeActionClicked(int type, int position)
        {
            bool completed = true;
            string errmsg = string.Empty;
            // The contact is taken from this picker's own adapter at the swiped position.
            UserStatus us = userAdapter.GetItemAtPosition(position);
            switch (type)
            {
                case LayoutHelper.REMOVE_SWIPE:
                    CloseAndRemoveSwipe(position);
                    break;
                case LayoutHelper.FAVOURITE_ADD:
                case LayoutHelper.FAVOURITE_REMOVE:
                    // Adding and removing both go through one toggle call; on failure its error
                    // text is shown.
                    if (!ColleguePopup.AddRemoveFromFavourites(us, ref errmsg))
                    {
                        Cybebex.MessageBox.Show(this, errmsg);
                    }
                    break;
                case LayoutHelper.CHAT:
                    // Chat reads the contact from its static field, so that must be set before the
                    // activity starts.
                    Intent i = new Intent(this, typeof(Chat));
                    Chat.us = us;
                    this.StartActivity(i);
                    break;
                default:
                    CloseAndRemoveSwipe(position);
                    break;
            };
            if (!completed)
            {
                RunOnUiThread(() =>
                {
                    Cybebex.MessageBox.Show(this, errmsg);
                });
            }
            listView.RefreshDrawableState();
            // Runs NotifyDataSetChanged on the UI thread, so the list picks up favourite or status
            // changes.
            RefreshContactAdapter();
            
        }

        /// <summary>
        /// Closes every opened row, then gives focus to the hidden edit field with its input type
        /// set to none.
        /// </summary>
        void BackViewClicked(object sender, SwipeListViewClickedEventArgs e)
        {
            Logging.WriteLogEntry("Backviewclicked");
            listView.CloseOpenedItems();
            editInvisibleFocusHolder.InputType = Android.Text.InputTypes.Null;
            editInvisibleFocusHolder.RequestFocus();
        }

        /// <summary>
        /// Unregisters the swipe callback, animates the row shut, unchecks it and sets the shared
        /// status-row event again.
        /// </summary>
        void CloseAndRemoveSwipe(int position)
        {
            LayoutHelper.RemoveSwipeCallBack(SwipeActionClicked);
            listView.CloseAnimate(position);
            listView.SetItemChecked(position, false);
            ConfClass.mre_UpdateStatusRow.Set();
        }

        /// <summary>
        /// Closes other rows first so at most one is open, then re-registers the swipe callback for
        /// this row. The status-row event is reset while the row is open and set again in
        /// ItemCloseStarted or CloseAndRemoveSwipe.
        /// </summary>
        void ItemOpenStarted(object sender, SwipeListViewOpenStartedEventArgs e)
        {
            Logging.WriteLogEntry("ItemOpenStarted");
            listView.CloseOpenedItems();
            LayoutHelper.RemoveSwipeCallBack(SwipeActionClicked);
            LayoutHelper.SetupSwipeCallBack(SwipeActionClicked, e.Position);
            ConfClass.mre_UpdateStatusRow.Reset();
        }

        void ItemCloseStarted(object sender, SwipeListViewCloseStartedEventArgs e)
        {
            Logging.WriteLogEntry("Closed");
            LayoutHelper.RemoveSwipeCallBack(SwipeActionClicked);
            ConfClass.mre_UpdateStatusRow.Set();
        }

        /// <summary>
        /// Each handler is removed before being added, so calling this twice does not fire handlers
        /// twice. Single choice is set here and OnCreate then sets the final choice mode.
        /// </summary>
        void SetupListView()
        {
            listView = FindViewById<SwipeListView>(CybebexRes.getResId("listcollegues", this, CybebexRes.ResourceTypes.id));
            listView.Visibility = ViewStates.Visible;

            //Backview Footer buttons width
            listView.SetOffsetRight((float)LayoutHelper.FromDp(this, 160));
            listView.SetOffsetLeft(0);

            listView.FrontViewClicked -= HandleFrontViewClicked;
            listView.FrontViewClicked += HandleFrontViewClicked;

            listView.BackViewClicked -= BackViewClicked;
            listView.ItemOpenStarted -= ItemOpenStarted;
            listView.ItemCloseStarted -= ItemCloseStarted;

            listView.BackViewClicked += BackViewClicked;
            listView.ItemOpenStarted += ItemOpenStarted;
            listView.ItemCloseStarted += ItemCloseStarted;


            listView.ChoiceMode = ChoiceMode.Single;
            listView.Clickable = true;
            listView.Focusable = true;
            listView.FocusableInTouchMode = true;
            // The list background uses the faded history colour from LayoutHelper.
            listView.SetBackgroundColor(LayoutHelper.GetColor(LayoutHelper.ColorType.HistoryFaded));


            
        }

        //Multinumber logic
        public int FindMatchingPhoneNumber(string phonesearch, UserStatus us, ref string numb)
        {
            int i = 0;
            if (us.MobileNumber != null && !us.MobileNumber.Trim().Equals(""))
            {
                // A name match counts every non-blank number. Example: search "an" for "Ann" with
                // extension and work numbers gives 2. An empty search matches everything, because
                // Contains("") is true.
                if (phonesearch == null || us.MobileNumber.Contains(phonesearch) ||
                    us.Name.ToLower().Contains(phonesearch.ToLower()))
                {
                    i++;
                    numb = us.MobileNumber;
                }
            }
            if (us.Extension != null && !us.Extension.Trim().Equals(""))
            {
                if (phonesearch == null || us.Extension.Contains(phonesearch) ||
                    us.Name.ToLower().Contains(phonesearch.ToLower()))
                {
                    i++;
                    numb = us.Extension;
                }
            }
            if (us.Extension2 != null && !us.Extension2.Trim().Equals(""))
            {
                if (phonesearch == null || us.Extension2.Contains(phonesearch) ||
                    us.Name.ToLower().Contains(phonesearch.ToLower()))
                {
                    i++;
                    numb = us.Extension2;
                }
            }
            if (us.phonenumb_Home != null && !us.phonenumb_Home.Trim().Equals(""))
            {
                if (phonesearch == null || us.phonenumb_Home.Contains(phonesearch) ||
                    us.Name.ToLower().Contains(phonesearch.ToLower()))
                {
                    i++;
                    numb = us.phonenumb_Home;
                }
            }
            if (us.phonenumb_Mobile != null && !us.phonenumb_Mobile.Trim().Equals(""))
            {
                if (phonesearch == null || us.phonenumb_Mobile.Contains(phonesearch) ||
                    us.Name.ToLower().Contains(phonesearch.ToLower()))
                {
                    i++;
                    numb = us.phonenumb_Mobile;
                }
            }
            if (us.phonenumb_Work != null && !us.phonenumb_Work.Trim().Equals(""))
            {
                if (phonesearch == null || us.phonenumb_Work.Contains(phonesearch) ||
                    us.Name.ToLower().Contains(phonesearch.ToLower()))
                {
                    i++;
                    numb = us.phonenumb_Work;
                }
            }
            return i;
        }

        /// <summary>
        /// Opens the number popup for the contact; the chosen number is returned together with the
        /// row position given by the caller.
        /// </summary>
        void SelectPhoneNumber(UserStatus us, bool multiple, string selindex = "")
        {
            Cybebex.ColleguePopup.PickPhoneNumbers(this, us, delegate(string number, TeltaLix.MobComm.UserStatus user)
            {
                string phonenumber = number;
                SelectionFinished(false, selindex, phonenumber);
            });

        }

        /// <summary>
        /// Handles results from the phone-number picker. With the "multiple" extra it only stores
        /// the chosen number on that user in usersselected and stays open; otherwise it finishes
        /// with the returned position and number.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Android.App.Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            if (resultCode == Android.App.Result.Ok && requestCode == LayoutHelper.GUIRequestCodes.PhoneNumberPicker)
            {
                string phonenumber = data.GetStringExtra("phonenumber");
                string userid = data.GetStringExtra("userid");
                var multiple_index = data.GetStringExtra("selindex");
                if (data.GetStringExtra("multiple") != null)
                {
                    if (usersselected.ContainsKey(userid))
                    {
                        usersselected[userid].selectedphonenumber = phonenumber;
                    }
                }
                else
                {
                    SelectionFinished(false, multiple_index, phonenumber);
                }
            }
        }


        /// <summary>
        /// Shows the search bar and restarts the adapter's search with an empty string, using
        /// favourites when no group has been chosen yet.
        /// </summary>
        public void StartSearching()
        {
            insearchmode = true;
            mSearchBar.Visibility = ViewStates.Visible;
            userAdapter.StartSearch("", currentsearchgroup ?? ConfClass.search_favouritegroup);
            CheckListViewLayout();
        }


        /// <summary>
        /// Leaves search mode, so OnQueryTextChange stops starting searches, and hides the search
        /// bar.
        /// </summary>
        public void StopSearching()
        {
            insearchmode = false;
            mSearchBar.Visibility = ViewStates.Gone;
            userAdapter.StopSearch();
            CheckListViewLayout();
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            Logging.WriteLogEntry("ContactPicker OnOptionsItemSelected");
            return base.OnOptionsItemSelected(item);
        }

        /// <summary>
        /// When the menu has no items, LayoutHelper.RemoveActionBarItems is applied to it before
        /// the base handling.
        /// </summary>
        public override bool OnPrepareOptionsMenu(IMenu menu)
        {
            if (menu.Size() < 1)
                LayoutHelper.RemoveActionBarItems(ref menu);
            return  base.OnPrepareOptionsMenu(menu);
        }

        /// <summary>
        /// Counts non-empty numbers among the same six fields without trimming, and returns true as
        /// soon as there is one. In the tap handlers the popup therefore depends on
        /// FindMatchingPhoneNumber returning more than 1.
        /// </summary>
        bool HasMultiplePhoneNumbers(UserStatus us)
        {
            int i = 0;
            if (us.MobileNumber != null && !us.MobileNumber.Equals(""))
                i++;
            if (us.phonenumb_Mobile != null && !us.phonenumb_Mobile.Equals(""))
                i++;
            if (us.phonenumb_Work != null && !us.phonenumb_Work.Equals(""))
                i++;
            if (us.phonenumb_Home != null && !us.phonenumb_Home.Equals(""))
                i++;
            if (us.Extension != null && ! us.Extension.Equals(""))
                i++;
            if (us.Extension2 != null && !us.Extension2.Equals(""))
                i++;
            if (i > 0)
                return true;
            return false;
        }

        /// <summary>
        /// With multiple set, only the count goes into "collegusemultiple" and the caller reads the
        /// picks from the static usersselected. Otherwise the row position and number are returned
        /// and the number is also stored on the adapter item. The result is Ok in both cases.
        /// </summary>
        private void SelectionFinished(bool multiple, string selindex = "", string phonenumber = "")
        {
            Logging.WriteLogEntry("ContactPicker SelectionFinished");
            var tappedActivityResultIntent = new Intent();
            if (multiple)
            {
                tappedActivityResultIntent.PutExtra("collegusemultiple", usersselected.Count.ToString());
            }
            else
            {
                tappedActivityResultIntent.PutExtra("collegueposition", selindex);
                tappedActivityResultIntent.PutExtra("phonenumber", phonenumber);
                // selindex must parse to a valid adapter position. Hunt-group picks pass an empty
                // user id here, so no contact is updated for them.
                if (!string.IsNullOrEmpty(selindex))
                    userAdapter.GetItemAtPosition(selindex.ToInt()).selectedphonenumber = phonenumber;
            }

            if (formitemid != null)
                tappedActivityResultIntent.PutExtra("formitemid", formitemid);

            SetResult(Android.App.Result.Ok, tappedActivityResultIntent);
            Finish();
        }

        /// <summary>
        /// Back with at least one contact picked returns them with Ok. Otherwise the normal back
        /// handling closes the picker, which by default returns a cancelled result.
        /// </summary>
        public override void OnBackPressed()
        {
            if (multipleselection && usersselected != null && usersselected.Count > 0)
                SelectionFinished(true);
            else
                base.OnBackPressed();
        }

        /// <summary>
        /// Puts the shared adapter and statics back to their defaults for the next caller. With the
        /// Handtransfer filter nothing is reset, so that configuration survives this instance.
        /// </summary>
        void ResetPicker()
        {
            if (ContactFilterType == (int)FilterType.Handtransfer)
                return;
            userAdapter.ContactFilterType = 0;
            insearchmode = false;
            userAdapter.StopSearch();
            userAdapter.filterpara = "";
            ContactFilterType = 0;
            filterpara = "";
            multipleselection = false;
        }

        /// <summary>
        /// Both handlers sit on static UserStatuses events and must be removed here, or they would
        /// keep calling into this destroyed activity.
        /// </summary>
        protected override void OnDestroy()
        {
            ResetPicker(); // Reset Collegue Filter
            UserStatuses.searchdatasubmittedcontactpick -= SearchDataSubmittedCP;
            UserStatuses.searchdatareceivedcontactpick -= SearchDataReceivedCP;
            base.OnDestroy();
        }

        /// <summary>
        /// Pairs with OnResume: the adapter's refresh callback is attached only while the picker is
        /// in front.
        /// </summary>
        protected override void OnPause()
        {
            base.OnPause();
            userAdapter.refreshadaptercallback -= RefreshContactAdapter;
        }

        /// <summary>
        /// Can be called from non-UI threads, so the adapter notification is posted to the UI
        /// thread.
        /// </summary>
        public void RefreshContactAdapter()
        {
            Logging.WriteLogEntry("MainActivity RefreshContactAdapter ");
            RunOnUiThread(() =>
                    {
                        userAdapter.NotifyDataSetChanged();
                    });
        }


        protected override void OnResume()
        {
            base.OnResume();
            
            // The action bar background is set on each resume from LayoutHelper's shared drawable.
            if (this.ActionBar != null)
                this.ActionBar.SetBackgroundDrawable(LayoutHelper.viewbackgrounddrawable);
            userAdapter.refreshadaptercallback += RefreshContactAdapter;
            // Every resume re-enters search mode and restarts the current group's search with an
            // empty string, so a query typed before pausing is not kept.
            StartSearching();
        }

        public static void CheckListViewLayout()
        {
        }

        #region perform search

        // Calls initial sort
        private void SearchAllActivated()
        {
            // SetSearchFilter highlights the chosen button and returns the group to search. The
            // hunt-group list is hidden, the sort type is set from the group type, and the contact
            // search restarts with an empty string; the favourite and department handlers below do
            // the same.
            currentsearchgroup = LayoutHelper.SetSearchFilter(SearchFilter.All, favouriteserchbut, dirsearchbut, allsearchbut, acdgroupbut, mSearchView, false);
            StopICDGroupActivity();
            listHuntGroups.Visibility = ViewStates.Gone;
            listView.Visibility = ViewStates.Visible;
            ConfClass.SetInitialSortTypeDependingOnGroup(currentsearchgroup.groupType);
            userAdapter.StartSearch("", currentsearchgroup);
        }

        // Calls initial sort
        private void SearchFavouriteActivated()
        {
            currentsearchgroup = LayoutHelper.SetSearchFilter(SearchFilter.Favourites, favouriteserchbut, dirsearchbut, allsearchbut, acdgroupbut, mSearchView, false);
            StopICDGroupActivity();
            listHuntGroups.Visibility = ViewStates.Gone;
            listView.Visibility = ViewStates.Visible;
            ConfClass.SetInitialSortTypeDependingOnGroup(currentsearchgroup.groupType);
            userAdapter.StartSearch("", currentsearchgroup);
        }

        private void SearchDirActivated()
        {
            currentsearchgroup = LayoutHelper.SetSearchFilter(SearchFilter.Department, favouriteserchbut, dirsearchbut, allsearchbut, acdgroupbut, mSearchView, false);

            StopICDGroupActivity();
            listHuntGroups.Visibility = ViewStates.Gone;
            listView.Visibility = ViewStates.Visible;
            ConfClass.SetInitialSortTypeDependingOnGroup(currentsearchgroup.groupType);
            userAdapter.StartSearch("", currentsearchgroup);
        }

        private void SearchAcdActivated()
        {
            // The opposite of the other filters: the hunt-group list is shown and the contact list
            // hidden, and no contact search is started.
            currentsearchgroup = LayoutHelper.SetSearchFilter(SearchFilter.IcdGroupSeatch, favouriteserchbut, dirsearchbut, allsearchbut, acdgroupbut, mSearchView, false);

            startICDGroupActivity();
            listHuntGroups.Visibility = ViewStates.Visible;
            listView.Visibility = ViewStates.Gone;
            ConfClass.SetInitialSortTypeDependingOnGroup(currentsearchgroup.groupType);
        }

        #endregion

        #region SearchReceiv

        /// <summary>
        /// Raised by UserStatuses, possibly off the UI thread, so the spinner change is posted with
        /// RunOnUiThread.
        /// </summary>
        private void SearchDataSubmittedCP(string filter, CybebexGroup mgroup, bool refresh)
        {
            RunOnUiThread(() =>
            {
                Logging.WriteLogEntry("ContactPicker UserStatuses.searchdatasubmittedcontactpick");
                if (searchprogress != null)
                    searchprogress.Visibility = ViewStates.Visible;
            });
        }

        /// <summary>
        /// The result list is not used here; the shared adapter already holds the data, so it is
        /// only told to redraw and the spinner is hidden.
        /// </summary>
        private void SearchDataReceivedCP(List<UserStatus> us, CybebexGroup mgroup, bool spartial)
        {
            RunOnUiThread(() =>
            {
                Logging.WriteLogEntry("Collegues UserStatuses.searchdatareceived");
                userAdapter.NotifyDataSetChanged();
                if (searchprogress != null)
                    searchprogress.Visibility = ViewStates.Gone;
            });
        }

        #endregion

        #region setupviews

        /// <summary>
        /// Starts a favourites search, shows or hides the search bar from the adapter's
        /// isSearching, subscribes to search results and attaches a handler to each filter button
        /// that exists. It ends by activating the favourites filter. Any exception is shown in a
        /// message box instead of ending the activity.
        /// </summary>
        private void setupSearchView()
        {


            try
            {
                Logging.WriteLogEntry("Collegues setupSearchView");
                mSearchView.SetIconifiedByDefault(false);
                mSearchView.SetOnQueryTextListener(this);
                mSearchView.SubmitButtonEnabled = true;
                // Sets the Collegues screen's search flag, not this class's insearchmode.
                Collegues.insearchmode = true;
                userAdapter.StartSearch("", ConfClass.search_favouritegroup);
                if (userAdapter.isSearching)
                    mSearchBar.Visibility = ViewStates.Visible;
                else
                    mSearchBar.Visibility = ViewStates.Gone;

                mSearchView.SetOnQueryTextListener(this);
                LayoutHelper.SetupColleguesViews(this, userAdapter.isSearching, mSearchBar, mSearchView,
                   listView, listHuntGroups, null);
                UserStatuses.searchdatareceivedcontactpick -= SearchDataReceivedCP;
                UserStatuses.searchdatareceivedcontactpick += SearchDataReceivedCP;

                if (allsearchbut != null)
                {
                    allsearchbut.Click += delegate(object sender, System.EventArgs e)
                    {
                        SearchAllActivated();
                    };
                }

                if (favouriteserchbut != null)
                {
                    favouriteserchbut.Click += delegate(object sender, System.EventArgs e)
                    {
                        SearchFavouriteActivated();
                    };
                }

                if (dirsearchbut != null)
                {
                    dirsearchbut.Click += delegate(object sender, System.EventArgs e)
                    {
                        SearchDirActivated();
                    };
                }

                if (acdgroupbut != null)
                {
                    acdgroupbut.Click += delegate(object sender, System.EventArgs e)
                    {
                        SearchAcdActivated();
                    };
                }
                this.SearchFavouriteActivated();
            }
            catch (Exception e)
            {
                Cybebex.MessageBox.Show(this, "Problems setting up Searchview " + e.Message);
            }
        }
        #endregion
        /// <summary>
        /// Builds a new group named "MessageGroupEdit" of the message-group type on each call;
        /// OnCreate searches in it for the all-colleagues filter.
        /// </summary>
        public CybebexGroup CretaeMessageGroupEditGroup()
        {
            Logging.WriteLogEntry("ContactPicker CretaeMessageGroupEditGroup");
            return new CybebexGroup("MessageGroupEdit", (int)UserStatusGroupType.MessageGroup);

        }

        /// <summary>
        /// Returning false lets the SearchView carry out its default submit handling; searching
        /// already happens on every text change.
        /// </summary>
        public bool OnQueryTextSubmit(string query)
        {
            return false;
        }


        /// <summary>
        /// Each change restarts the search in the current group, but only in search mode.
        /// SearchString is also what the tap handlers match numbers against. Returning true marks
        /// the change as handled.
        /// </summary>
        public bool OnQueryTextChange(string newText)
        {
            Logging.WriteLogEntry("ContactPicker OnQueryTextChange");

            if (insearchmode)
            {
                userAdapter.SearchString = newText;
                userAdapter.StartSearch(newText, currentsearchgroup);
            }
            return true;
        }
    }

    /// <summary>
    /// Compares the typed text with ConfClass.DEBUGPW. On a match it stores the text in
    /// ConfClass.currentpwdebug, opens DebugMenu and finishes, so Back does not return to the
    /// login; otherwise it shows a message.
    /// </summary>
    [Activity(Label = "DebugLogin")]
    public class DebugLogin : Activity
    {
        public Button loginbut;
        public EditText password;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            LayoutHelper.SetContextTheme(this, "AppThemeDay", "AppThemeNight");
            if (this.ActionBar != null)
                this.ActionBar.SetBackgroundDrawable(LayoutHelper.viewbackgrounddrawable);
            SetContentView(CybebexRes.getResId("DebugLogin", this, CybebexRes.ResourceTypes.layout));
            loginbut = FindViewById<Button>(CybebexRes.getResId("loginbut",
                this, CybebexRes.ResourceTypes.id));
            password = FindViewById<EditText>(CybebexRes.getResId("password",
                this, CybebexRes.ResourceTypes.id));
            loginbut.Click += delegate
            {
                if (password.Text.Equals(ConfClass.DEBUGPW))
                {
                    ConfClass.currentpwdebug = password.Text;
                    var intent = new Intent(this, typeof(DebugMenu));
                    this.StartActivity(intent);
                    this.Finish();
                }
                else
                {
                    Cybebex.MessageBox.Show(this, "Invalid password, Contact Cybebex if you need to debug");
                }
            };

        }
    }
}
