/*
 * Runs a colleague screen as a fragment that switches one area between a swipeable colleague list,
 * a hunt-group list and a map by toggling the visibility of the three views. OnCreateView inflates
 * the layout, wires the swipe list, the search view and the filter buttons, and for Mapbox starts
 * loading the map, which later completes in OnMapReady. OnResume subscribes to status, search and
 * adapter events, and the status events end in RefreshAdapter, which posts NotifyDataSetChanged to
 * the UI thread. OnPause removes those subscriptions again. Map lifecycle calls are forwarded to
 * whichever provider the MAPPROVIDER setting selects, and much of the state lives in static
 * fields, so it outlives a single fragment instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views.Animations;
using Android.Widget;
using Android.Support.Design;
using Android.Webkit;
using Android.Support.V4.Widget;
using static TeltaLix.MobComm;
using System.Threading;
using Android.Views.InputMethods;
using Android.Views;
using Android.Support.V4.View;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Locations;
using Android.Text;
using Android.Text.Method;
using Android.Media;

using Cybebex;
using FortySevenDeg.SwipeListView;
using Android.Support.Design.Widget;
using Android.Support.V4.Content;
using Android.Gms.Maps;
using Android.Gms.Common;
using Android.Gms.Location;
using Android.Gms.Maps.Model;
using Mapbox.Maps;
using TeltaLix;
using GartaTec;

namespace AlleDor
{
     /// <summary>
     /// The attribute sets the label, the theme and the AdjustPan soft-input mode, which pans the
     /// window instead of resizing it when the keyboard opens.
     /// </summary>
     [Activity(Label = "Collegues", Theme = "@style/Theme.AppCompat.Light", WindowSoftInputMode = SoftInput.AdjustPan)]
    public class Collegues : Fragment, SearchView.IOnQueryTextListener, AdapterView.IOnItemSelectedListener, Mapbox.Maps.IOnMapReadyCallback
    {
        /// <summary>
        /// Values count up from 200, so GroupSearch is 201 and MessagesHideUnhide is 207.
        /// </summary>
        public enum Menu { ActionMenus = 200, GroupSearch, MapWhoView, FavouriteManager, SortCollegueList, NewChat, ToggleMex, MessagesHideUnhide }
        public enum collegueresultcodes { share = 1010 }
        private int focuscount;
        /// <summary>
        /// Incremented in each OnStart. OnResume treats a value above 1 while the map is shown as a
        /// restart and rebuilds the tab page.
        /// </summary>
        private int onstartstopcount;
        /// <summary>
        /// Incremented in OnCreate and only written to the log in OnResume.
        /// </summary>
        private int oncreatedestroycount;
        /// <summary>
        /// Incremented near the end of OnResume, after the early-return restart path, so a rebuilt
        /// resume does not count.
        /// </summary>
        private int onpauseresumecount;

        /// <summary>
        /// Hidden edit field that receives focus with input type Null, so focus moves off the
        /// search view after resume or a back-view click.
        /// </summary>
        private EditText editInvisibleFocusHolder;

        public static int menulevel = 0;
        public static int menuindex = 0;
        public static bool firstselect = true;

        public bool dooptionsmenu = true;

        /// <summary>
        /// Shared by all instances and dereferenced without a null check in OnResume, OnPause and
        /// InitiateListView, so it must be assigned before the fragment resumes.
        /// </summary>
        public static ColleguesAdapter collegueadapter= null;
        public static ColleguesAdapter contactpickeradapter = null;
        /// <summary>
        /// Created on first use in startICDGroupActivity and then reused, with its context updated
        /// to the current activity.
        /// </summary>
        public static HuntGroupsAdapter huntgroupadapter = null;

        public SwipeListView listView;
        public LinearLayout mapview;
        public LinearLayout searchwidget;
        public ListView listHuntGroups;
        /// <summary>
        /// Set to the host activity in OnCreateView and again in OnResume, and cast to Activity for
        /// every UI-thread post.
        /// </summary>
        public static Context context;
        /// <summary>
        /// Holds the most recently inflated layout; SetupListView and CheckMap read it, so it must
        /// be set before either runs.
        /// </summary>
        public static View view = null;

        public static Collegues Instance = null;

        /// <summary>
        /// Starts on the Favourites filter. Being static, the chosen filter survives recreation,
        /// and OnResume uses it to choose between the hunt-group list and the colleague list.
        /// </summary>
        public static TeltaLix.MobComm.CybebexGroup currentsearchgroup = new TeltaLix.MobComm.CybebexGroup("Favourites", (int)TeltaLix.SearchFilter.Favourites);
        public static int currentindex = 0;
        /// <summary>
        /// OnQueryTextChange ignores typed text unless this is true. It is also passed to
        /// SetSearchFilter.
        /// </summary>
        public static bool insearchmode = false;

        public static LinearLayout customtoolbar = null;
        
        public static ProgressBar collegueprogressbar;

        public static Button favouriteserchbut=null;
        public static Button dirsearchbut = null;
        public static Button allsearchbut = null;
        public static Button acdgroupbut = null;

        public static ProgressBar searchprogress = null;

        /// <summary>
        /// Set by OnMapReady or OnMapLoaded. UpdateMap does nothing until it is true.
        /// </summary>
        public static bool maploaded = false;
        /// <summary>
        /// True while UpdateMapStatus shows the map. Status events redraw the map only while it is
        /// set, and OnResume reads it to detect a restart.
        /// </summary>
        public static bool mapEnabled = false;

        public LinearLayout collegue_content;
        public static SearchView mSearchView;
        public static LinearLayout mSearchBar;
        public TextView deptext;
        /// <summary>
        /// If set, SearchDataReceived dismisses and disposes it and clears the field.
        /// </summary>
        ProgressDialog pgview = null;

        /// <summary>
        /// One map object per provider. Both are passed by ref to the helpers, which may assign
        /// them.
        /// </summary>
        public static Android.Gms.Maps.GoogleMap  mMap = null;
        public static MapboxMap mMapMB = null;

        /// <summary>
        /// Last state bundle seen, overwritten by OnCreate, OnCreateView, OnActivityCreated and
        /// OnSaveInstanceState, and handed to the Mapbox helper and MapView.OnCreate.
        /// </summary>
        public static Bundle mBundle = null;
        public Android.Gms.Maps.MapView mMapView = null;
        public MMapView mMapViewMB = null;

        /// <summary>
        /// Compared against TeltaLix.MapProvider values and reloaded from the MAPPROVIDER setting
        /// by CheckMap. It stays 0 until CheckMap first runs.
        /// </summary>
        public int MapProvider = 0;


        /// <summary>
        /// Each Map* forwarder acts only when the provider matches and that provider's view exists;
        /// otherwise it does nothing.
        /// </summary>
        public void MapOnResume ()
        {
            if (MapProvider == (int)TeltaLix.MapProvider.GoogleMaps && mMapView != null)  // Google
                mMapView.OnResume();
            else if (MapProvider == (int)TeltaLix.MapProvider.MapBox && mMapViewMB != null) // Mapbox    
                mMapViewMB.OnResume();

        }

        /// <summary>
        /// dogoogle applies only to Google: with Mapbox, MapAddAllCollegues(false, false) still
        /// calls the Mapbox helper, passing dozoom unchanged.
        /// </summary>
        public void MapAddAllCollegues(bool dozoom, bool dogoogle = true)
        {
            if (MapProvider == (int)TeltaLix.MapProvider.GoogleMaps && mMapView!=null) // Google
            {
                if (dogoogle)
                    GoogleMapHelper.AddAllCollegues(context, true, ref mMap, null, dozoom);
            }
            else if (MapProvider == (int)TeltaLix.MapProvider.MapBox && mMapViewMB!=null) // Mapbox    
            {
                    MapboxHelper.AddAllCollegues(context, true, ref mMapMB, mMapViewMB, null, dozoom);
            }

        }

        public void MapOnStart()
        {
            if ((MapProvider == (int)TeltaLix.MapProvider.GoogleMaps && mMapView != null))  // Google
            {
            }
            else if (MapProvider == (int)TeltaLix.MapProvider.MapBox)// Mapbox    
            {
                if (mMapViewMB != null)
                {
                }
            }
        }

        public void MapOnStop()
        {
            if ((MapProvider == (int)TeltaLix.MapProvider.GoogleMaps && mMapView != null))  // Google
            {
            }
            else if (MapProvider == (int)TeltaLix.MapProvider.MapBox)// Mapbox    
            {
                if (mMapViewMB != null)
                {
                }
            }
        }

        public void MapOnPause()
        {
            if (MapProvider == (int)TeltaLix.MapProvider.GoogleMaps && mMapView != null) // Google
                mMapView.OnPause();
            else if (MapProvider == (int)TeltaLix.MapProvider.MapBox && mMapViewMB != null) // Mapbox    
                mMapViewMB.OnPause();
        }

        /// <summary>
        /// Called from OnDestroyView after the base call.
        /// </summary>
        public void MapOnDestroy()
        {
            if (MapProvider == (int)TeltaLix.MapProvider.GoogleMaps && mMapView != null) // Google
                mMapView.OnDestroy();
            else if (MapProvider == (int)TeltaLix.MapProvider.MapBox && mMapViewMB != null) // Mapbox    
                mMapViewMB.OnDestroy();
        }

        /// <summary>
        /// Called from OnSaveInstanceState after the base call, so the map view writes into the
        /// same outState bundle.
        /// </summary>
        public void MapOnSaveInstanceState(Bundle outState)
        {
            if (MapProvider == (int)TeltaLix.MapProvider.GoogleMaps && mMapView != null) // Google
                mMapView.OnSaveInstanceState(outState);
            else if (MapProvider == (int)TeltaLix.MapProvider.MapBox && mMapViewMB != null) // Mapbox    
                mMapViewMB.OnSaveInstanceState(outState);
        }

        /// <summary>
        /// Returns the helper's result. For any other provider value it returns true without doing
        /// anything. Runs only after a map is ready, from OnMapReady or OnMapLoaded.
        /// </summary>
        public bool SetUpMap()
        {
            if (MapProvider == (int)TeltaLix.MapProvider.GoogleMaps) // Google
            {
                return GoogleMapHelper.SetupMap(context, ref mMap);
            }
            else if (MapProvider == (int)TeltaLix.MapProvider.MapBox) // Mapbox    
            {
                return MapboxHelper.SetupMap(context, ref mMapMB, mBundle, true, TeltaLix.MapboxSessionType.Collegues, false);
            }
            return true;
        }

        

        /// <summary>
        /// Reloads the provider from configuration on every call. Google always yields false, so
        /// UpdateMapStatus skips UpdateMap for Google. For Mapbox it returns CheckMapbox's result,
        /// and that helper receives mMapViewMB by ref. OnCreateView dereferences mMapViewMB when
        /// this returns true.
        /// </summary>
        public bool CheckMap()
        {
            MapProvider = StringExtensions.GetConfInt("MAPPROVIDER");

            if (MapProvider == (int)TeltaLix.MapProvider.GoogleMaps) // Google
                return false;
            else if (MapProvider == (int)TeltaLix.MapProvider.MapBox) // Mapbox    
                if (MapboxHelper.CheckMapbox(view, ref mMapViewMB, mBundle)) return true;

            return false;
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            // The bundle is kept before the base call so later Mapbox setup sees the latest state.
            mBundle = outState;
            base.OnSaveInstanceState(outState);
            MapOnSaveInstanceState(outState);
        }

        public override void OnStop()
        {
            base.OnStop();
            MapOnStop();
        }

        /// <summary>
        /// With enable set, both lists are hidden and the map is shown. The map is refreshed only
        /// on a ctisip, non-BlackBerry build when CheckMap succeeds, and the view is resumed in
        /// every case. Without enable, the colleague list is shown and the hunt-group list is
        /// hidden even if the ACD filter is active.
        /// </summary>
        public void UpdateMapStatus(bool enable = true)
        {
            if (enable)
            {
                listView.Visibility = Android.Views.ViewStates.Gone;
                listHuntGroups.Visibility = Android.Views.ViewStates.Gone;
                mapview.Visibility = Android.Views.ViewStates.Visible;

                if (ConfClass.ctisip && !ConfClass.isblackberry)
                {
                    try
                    {
                        if (CheckMap())
                            UpdateMap(true);
                    }
                    catch (GooglePlayServicesNotAvailableException e)
                    {
                        MessageBox.Show(context, e.Message);
                    }
                }

                if (mMapMB != null)
                    Logging.WriteLogEntry(mMapMB.StyleUrl, 0, true);
                MapOnResume();

                mapEnabled = true;
            }
            else
            {
                listHuntGroups.Visibility = Android.Views.ViewStates.Gone;
                listView.Visibility = Android.Views.ViewStates.Visible;
                mapview.Visibility = Android.Views.ViewStates.Gone;

                mapEnabled = false;
            }
        }

        private void HuntGroupsClicked(object sender, AdapterView.ItemClickEventArgs e)
        {
            // The click position indexes acdgroupsfixed directly, so list rows must follow the
            // order of that collection.
            AcdGroup g = huntgroupadapter.acdgroupsfixed[e.Position];
            ColleguePopup.ShowPhoneNumbers(context, g);
            
        }

        /// <summary>
        /// Binds the hunt-group list to the shared adapter and hooks its item click. It first calls
        /// StopICDGroupActivity so the click handler is cleared before it is reattached.
        /// </summary>
        private void startICDGroupActivity()
        {
            StopICDGroupActivity();
            try
            {
                if (huntgroupadapter == null)
                {
                    huntgroupadapter = new HuntGroupsAdapter(context as Activity, null);
                    // Group refreshes are posted to the UI thread. Focus is taken from the search
                    // view only when the hunt-group search text is blank, so active typing is not
                    // interrupted.
                    huntgroupadapter.handlegroupsrefresh += () =>
                    {
                        MRunOnUiThread.Run(context as Activity, () =>
                        {
                            huntgroupadapter.NotifyDataSetChanged();
                            if (string.IsNullOrWhiteSpace(HuntGroupsAdapter.search))
                                mSearchView.ClearFocus();

                        }, "Collegues huntgroupadapter.handlegroupsrefresh", true);
                    };
                }
                else
                {
                    // The static adapter may still point at an earlier activity, so its context is
                    // replaced before its items are rebuilt.
                    huntgroupadapter.context = context as Activity;
                    huntgroupadapter.UpdateHuntGroupItems();
                }
                listHuntGroups.Adapter = huntgroupadapter;

                // Removing before adding leaves exactly one click handler, however often this
                // runs.
                listHuntGroups.ItemClick -= HuntGroupsClicked;
                listHuntGroups.ItemClick += HuntGroupsClicked;

            }
            catch (Exception ex)
            {
                Cybebex.Logging.WriteLogEntry(ex, "startICDGroupActivity", 0, true);
                // On any failure the filter falls back to the configured favourites group.
                currentsearchgroup = ConfClass.search_favouritegroup;
            }
            mSearchView.ClearFocus();
        }

       

        /// <summary>
        /// Detaches the hunt-group click handler and clears search focus. mSearchView is checked
        /// because this may run before the search view has been found.
        /// </summary>
        private void StopICDGroupActivity()
        {
            listHuntGroups.ItemClick -= HuntGroupsClicked;
            if (mSearchView != null)
                mSearchView.ClearFocus();
        }

        public override void OnStart()
        {
            base.OnStart();
            
            this.MapOnStart();
            onstartstopcount++;
        }

        /// <summary>
        /// MapsInitializer runs only when Google Maps is configured. A missing Play Services error
        /// is shown to the user instead of being thrown.
        /// </summary>
        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            mBundle = savedInstanceState;
            base.OnActivityCreated(savedInstanceState);

            if (StringExtensions.GetConfInt("MAPPROVIDER") == (int)TeltaLix.MapProvider.GoogleMaps ) // Google Maps
            {
                try
                {
                    MapsInitializer.Initialize(this.Activity);
                }
                catch (GooglePlayServicesNotAvailableException e)
                {
                    MessageBox.Show(context, e.Message);
                }
            }
        }

        /// <summary>
        /// Does nothing until maploaded is true. Status-driven callers pass false for dozoom, while
        /// map setup passes the default true.
        /// </summary>
        public void UpdateMap(bool dozoom = true)
        {
            if (maploaded)
            {
                MapAddAllCollegues(dozoom,true);
                MapOnResume();
            }
        }

        /// <summary>
        /// Mapbox callback requested by GetMap(this) in OnCreateView. maploaded is set first
        /// because UpdateMap checks it, and the map is also stored on the view before setup runs.
        /// </summary>
        public void OnMapReady(Mapbox.Maps.MapboxMap map)
        {
            maploaded = true;

            mMapMB = map;

            mMapViewMB.Map = map;

            SetUpMap();
            UpdateMap();
        }

        /// <summary>
        /// Sets the loaded flag at once but posts setup and drawing to the UI thread.
        /// </summary>
        public void OnMapLoaded()
        {
            maploaded = true;
            MRunOnUiThread.Run(context as Activity, () =>
            {
                SetUpMap();
                UpdateMap();
            }, "OnStatusesReceived", true);
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            mBundle = savedInstanceState;
            oncreatedestroycount++;

        }

       

        /// <summary>
        /// A blank message gives a dialog whose content is a loader image; otherwise the message
        /// becomes the title. With show true, a pooled thread sleeps for timeout milliseconds and
        /// then, on the UI thread, dismisses the dialog if it is still showing and calls
        /// timedout(dialog, null). For example, ToastProgress(true, 5000, "Loading") closes after
        /// about five seconds. With show false, the dismissal is posted right away. Errors during
        /// dismissal are swallowed.
        /// </summary>
        public ProgressDialog ToastProgress(bool show = true, int timeout = 3000, string message = "", EventHandler timedout = null, Delegate work = null)
        {
            ProgressDialog dialog = new ProgressDialog(context);
            if (String.IsNullOrWhiteSpace(message))
            { 

                dialog = ProgressDialog.Show(LayoutHelper.ContextWrap(context, "Popup"), null, "", true);
                ImageView loader = new ImageView(dialog.Context);
                loader.SetImageResource(CybebexRes.getResId("loader", context, CybebexRes.ResourceTypes.drawable));
                dialog.SetContentView(loader);
                dialog.SetInverseBackgroundForced(true);
            }
            else
            {
                dialog = ProgressDialog.Show(LayoutHelper.ContextWrap(context, "Popup"), message, "", true);
            }

            if (show)
            {

                MThreadPool.QueueUserWorkItem(() =>
                {
                    Thread.Sleep(timeout);
                    MRunOnUiThread.Run(context as Activity,() =>
                    {
                        try
                        {
                            if (dialog != null && dialog.IsShowing)
                            {
                                dialog.Dismiss();
                                if (timedout != null)
                                    timedout(dialog, null);
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }, "MessageBox Dismiss1",true);
                },  "MessageBox Dismiss", 50000);
            }
            else
                MRunOnUiThread.Run(context as Activity, () =>
                {
                    try
                    {
                        if (dialog != null && dialog.IsShowing)
                        {
                            dialog.Dismiss();
                        }
                    }
                    catch (Exception)
                    {
                    }
                },"MessageBox dialog.Dismiss",true);
            return dialog;
        }


        /// <summary>
        /// Map teardown follows base.OnDestroyView, tying the map view's destruction to the
        /// fragment view's.
        /// </summary>
        public override void OnDestroyView()
        {
            base.OnDestroyView();
            this.MapOnDestroy();
        }

    

        /// <summary>
        /// Builds the view in a set order. The themed inflater and the Mapbox access token are
        /// prepared before inflation, and the static view and context are assigned before
        /// SetupListView and CheckMap read them. Resource IDs are looked up by name through
        /// CybebexRes.getResId.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            mBundle = savedInstanceState;

            base.OnCreateView(inflater, container, savedInstanceState);
            LayoutInflater myinflater = LayoutHelper.SetContextTheme(this, inflater, "MapThemeDay", "MapThemeNight");
            MapboxHelper.SetAccessToken(Activity);

            view = myinflater.Inflate(CybebexRes.getResId("collegues", inflater.Context, CybebexRes.ResourceTypes.layout), container, false);
            view.SetBackgroundColor(LayoutHelper.GetColor((int)Columns.ContentBackground));
            Instance = this;
            context = this.Activity;

            editInvisibleFocusHolder = view.FindViewById<EditText>(CybebexRes.getResId("editInvisibleFocusHolder", context, CybebexRes.ResourceTypes.id));

            listView = view.FindViewById<SwipeListView>(CybebexRes.getResId("listcollegues", context, CybebexRes.ResourceTypes.id));
            SetupListView();
            listHuntGroups = view.FindViewById<ListView>(CybebexRes.getResId("listHuntGroups", context, CybebexRes.ResourceTypes.id));

            mSearchBar = view.FindViewById<LinearLayout>(CybebexRes.getResId("searchBar", context, CybebexRes.ResourceTypes.id));
            mapview = view.FindViewById<LinearLayout>(CybebexRes.getResId("mapview", context, CybebexRes.ResourceTypes.id));
            searchwidget = view.FindViewById<LinearLayout>(CybebexRes.getResId("searchwidget", context, CybebexRes.ResourceTypes.id));
            mSearchView = view.FindViewById<SearchView>(CybebexRes.getResId("mSearchView", context, CybebexRes.ResourceTypes.id));
            LinearLayout searchfilters = view.FindViewById<LinearLayout>(CybebexRes.getResId("searchfilters", context, CybebexRes.ResourceTypes.id));

            collegue_content = view.FindViewById<LinearLayout>(CybebexRes.getResId("collegue_content", context, CybebexRes.ResourceTypes.id));

            // The filter buttons are passed by ref so the helper can assign the static button
            // fields. Any of them may stay null, which setupSearchView checks.
            LayoutHelper.SetupSearchView(context, ref mSearchBar, ref searchfilters, ref searchwidget,
                     ref mSearchView, ref favouriteserchbut, ref dirsearchbut, ref allsearchbut, ref acdgroupbut, 0);

            searchprogress = view.FindViewById<ProgressBar>(CybebexRes.getResId("searchprogress", context, CybebexRes.ResourceTypes.id));

            // Both static event subscriptions are removed before being added, so a recreated view
            // does not receive each event twice.
            UserStatuses.searchdatasubmitted -= SearchDataSubmitted;
            UserStatuses.searchdatasubmitted += SearchDataSubmitted;

            ColleguePopup.favouritechanged -= this.FavouriteChanged;
            ColleguePopup.favouritechanged += this.FavouriteChanged;

            if (searchprogress != null)
            {
                searchprogress.Visibility = Android.Views.ViewStates.Gone;
            }
            
            // Plain item clicks and swipe front-view clicks both lead to ShowColleguePopup for the
            // row's user.
            listView.ItemClick += OnUserStatusClick;
            listView.Clickable = true;
            listView.Focusable = true;
            listView.FocusableInTouchMode = true;
            LayoutHelper.SetListViewDivider(context, listView);
            // Called with init true, so the query listener and the button click handlers are
            // attached here.
            setupSearchView();

            Instance = this;
            // Mapbox only: the map view gets the saved bundle, then GetMap loads the map
            // asynchronously and ends in OnMapReady.
            if (CheckMap() && MapProvider==(int)TeltaLix.MapProvider.MapBox)
            {
                mMapViewMB.OnCreate(mBundle);
                mMapViewMB.GetMap(this);
            }

            return view;
        }

        private void HandleFrontViewClicked(object sender, SwipeListViewClickedEventArgs e)
        {
            HandleListClick(e.Position);
        }

        /// <summary>
        /// The removed flag is not read; adding and removing a favourite both just refresh the
        /// list.
        /// </summary>
        private void FavouriteChanged(bool removed)
        {
            RefreshAdapter("Favourites changed");
        }

        /// <summary>
        /// Shows the search spinner on the UI thread. SearchDataReceived hides it again when
        /// results arrive.
        /// </summary>
        private void SearchDataSubmitted(string filter, CybebexGroup mgroup, bool refresh)
        {
            MRunOnUiThread.Run(context as Activity,() =>
            {
                Logging.WriteLogEntry("Collegues searchdatasubmitted", 0);
                if (searchprogress != null)
                {
                    searchprogress.Visibility = Android.Views.ViewStates.Visible;
                }
            }, "Collegues SearchDataSubmitted", true);
        }

        /// <summary>
        /// Handles a button on an opened swipe row, indexed into collegueadapter by position. Type
        /// 10, and any unknown type, closes the row. Types 22 and 23 both toggle the favourite and
        /// show the error text if that fails. Type 24 opens Chat. The list is redrawn and refreshed
        /// after every type.
        /// </summary>
        private void SwipeActionClicked(int type, int position)
        {
            bool result = true;
            string errmsg = String.Empty;
            UserStatus us = collegueadapter[position];

            switch (type)
            {
                case 10:
                    CloseAndRemoveSwipe(position);
                    break;
                case 22:
                case 23:
                    if (!ColleguePopup.AddRemoveFromFavourites(us, ref errmsg))
                        MessageBox.Show(context, errmsg);
                    break;

                case 24:
                    {
                        var chatIntent = new Intent(context, typeof(Chat));
                        // Chat reads the colleague from this static field, so it must be assigned
                        // before the activity starts.
                        Chat.us = us;
                        context.StartActivity(chatIntent);
                    }
                    break;
                default:
                    CloseAndRemoveSwipe(position);
                    break;
            }

            if (!result)
            {
                    MRunOnUiThread.Run(context as Activity, () =>
                    {
                        MessageBox.Show(context, errmsg);
                    }, "Collegues SwipeActionClicked", true);

            }

            ((ListView)listView).RefreshDrawableState();
            RefreshAdapter("Swipeaction Clicked");
        }

        /// <summary>
        /// Closes any opened rows and moves focus to the hidden field, away from the search view.
        /// </summary>
        void BackViewClicked(object sender, SwipeListViewClickedEventArgs e)
        {
            Logging.WriteLogEntry("Backviewclicked", 0);
            listView.CloseOpenedItems();

            editInvisibleFocusHolder.InputType = Android.Text.InputTypes.Null;
            editInvisibleFocusHolder.RequestFocus();
        }

        /// <summary>
        /// Detaches the swipe callback, animates the row closed and unchecks it. Setting
        /// mre_UpdateStatusRow pairs with the Reset in ItemOpenStarted, so the event is reset while
        /// a row is open and set once it closes.
        /// </summary>
        private void CloseAndRemoveSwipe(int position)
        {
            LayoutHelper.RemoveSwipeCallBack(SwipeActionClicked);
            listView.CloseAnimate(position);
            listView.SetItemChecked(position, false);
            ConfClass.mre_UpdateStatusRow.Set();

        }

        /// <summary>
        /// Only one row stays open: others are closed, and the callback is re-registered for this
        /// position after any earlier one is removed.
        /// </summary>
        void ItemOpenStarted(object sender, SwipeListViewOpenStartedEventArgs e)
        {
            Logging.WriteLogEntry("ItemOpenStarted", 0);
            listView.CloseOpenedItems();
            LayoutHelper.RemoveSwipeCallBack(SwipeActionClicked);
            LayoutHelper.SetupSwipeCallBack(SwipeActionClicked, e.Position);
            ConfClass.mre_UpdateStatusRow.Reset();
        }

        /// <summary>
        /// Clears the swipe callback and sets the row-update event again, matching
        /// CloseAndRemoveSwipe.
        /// </summary>
        void ItemCloseStarted(object sender, SwipeListViewCloseStartedEventArgs e)
        {
            Logging.WriteLogEntry("Closed", 0);
            LayoutHelper.RemoveSwipeCallBack(SwipeActionClicked);
            ConfClass.mre_UpdateStatusRow.Set();
        }

        /// <summary>
        /// Looks the list up again from the static view and configures it. The right offset is 160
        /// dp converted by FromDp, and the left offset is 0. All four swipe handlers are removed
        /// before being added, and single-choice mode lets SetItemChecked mark one row.
        /// </summary>
        private void SetupListView()
        {
            listView = view.FindViewById<SwipeListView>(CybebexRes.getResId("listcollegues", context, CybebexRes.ResourceTypes.id));

            listView.Visibility = Android.Views.ViewStates.Visible;

            listView.SetOffsetRight(LayoutHelper.FromDp(context, 160));
            listView.SetOffsetLeft(0);

            listView.FrontViewClicked -= HandleFrontViewClicked;
            listView.FrontViewClicked += HandleFrontViewClicked;

            listView.BackViewClicked -= BackViewClicked;
            listView.BackViewClicked += BackViewClicked;

            listView.ItemOpenStarted -= ItemOpenStarted;
            listView.ItemOpenStarted += ItemOpenStarted;

            listView.ItemCloseStarted -= ItemCloseStarted;
            listView.ItemCloseStarted += ItemCloseStarted;
            listView.ChoiceMode = ChoiceMode.Single;

            listView.Clickable = true;
            listView.Focusable = true;
            listView.FocusableInTouchMode = true;
            listView.SetBackgroundColor(LayoutHelper.GetColor((int)Columns.ColleguesColumnBackground));
        }


        /// <summary>
        /// Binds the colleague adapter to the list, passing it the current list height and turning
        /// off multiple selection. OnResume calls it when colleagues are already initiated;
        /// otherwise ColleguesInitiated calls it once the data arrives.
        /// </summary>
        public void InitiateListView()
        {
            collegueadapter.ListviewHeight = listView.Height;

            // Each is removed before it is added, so a repeated call leaves one subscription; OnPause
            // removes them.
            StatusDataHandler.userstatusUpdate -= OnStatusReceived;
            StatusDataHandler.onUserStatusReceived -= OnStatusReceived;
            StatusDataHandler.onUserStatusesReceived -= OnStatusesReceived;
            StatusDataHandler.userstatusUpdate += OnStatusReceived;
            StatusDataHandler.onUserStatusReceived += OnStatusReceived;
            StatusDataHandler.onUserStatusesReceived += OnStatusesReceived;

            collegueadapter.multiple = false;
            listView.Adapter = collegueadapter;

        }

        /// <summary>
        /// Subscribes to events, restores the view for the current filter and resets focus. The
        /// adapter-refresh and search-received handlers are added here without a prior removal and
        /// are removed in OnPause, so resume and pause must stay paired.
        /// </summary>
        public override void OnResume()
        {
            context = this.Activity;

            TeltaLix.MainFunctions.SetTabrootStatus((int)TabActivities.Collegues, true);

            if (SocketConnectionEngine.collinitiated)
            {
                InitiateListView();
            }
            else
            {
                if (MainActivityHelper.actionbar != null)
                {
                    int id = CybebexRes.getResId("activityanim", AndroidHelpers.mainactivity, CybebexRes.ResourceTypes.drawable);

                    MainActivityHelper.actionbar.SetLogo(id);
                }
                StatusDataHandler.colleguesInitiated -= ColleguesInitiated;
                StatusDataHandler.colleguesInitiated += ColleguesInitiated;
            }

            Dtmf.context = context; 

            base.OnResume();

            collegueadapter.refreshadaptercallback += RefreshContactAdapter;

            collegueadapter.OnResume();

            UserStatuses.searchdatareceived += SearchDataReceived;

            mapview = view.FindViewById<LinearLayout>(CybebexRes.getResId("mapview", context, CybebexRes.ResourceTypes.id));

            Logging.WriteLogEntry(onstartstopcount.ToString() + "," + oncreatedestroycount.ToString() + "," + onpauseresumecount.ToString(), 0, true);
            // Restart path: after a second OnStart with the map shown, the fragment is popped and
            // the current tab page is rebuilt. The early return skips the rest of this method,
            // including the resume counter.
            if (onstartstopcount > 1 && mapEnabled)
            {
                MainActivityHelper.SupportFragmentManager.PopBackStack();
                MainActivityHelper.SetTabPage(MainActivityHelper.SupportFragmentManager.BeginTransaction(), MainActivityHelper.currentfragid, "", "");
                return;
            }
            else
            {
                this.MapOnResume();
            }
            onpauseresumecount++;

            // The ACD filter reattaches the hunt-group list only if its adapter already exists.
            // Every other case, including an ACD filter without an adapter, refreshes the
            // colleague list and the sort type.
            if (currentsearchgroup != null && currentsearchgroup._groupType == (int)SearchFilter.IcdGroupSeatch && huntgroupadapter != null)
            {
                startICDGroupActivity();
            }
            else
            {
                StopICDGroupActivity();
                RefreshAdapter("OnResume");
                MainActivityHelper.ChangeSortType(context, false);
            }

            if (currentsearchgroup != null)
            {
                ConfClass.SetInitialSortTypeDependingOnGroup(currentsearchgroup.groupType);
            }

            mSearchView.ClearFocus();
            editInvisibleFocusHolder.InputType = Android.Text.InputTypes.Null;
            editInvisibleFocusHolder.RequestFocus();
        }

        /// <summary>
        /// Runs the deferred InitiateListView on the UI thread and restores the normal logo.
        /// Failures are only logged.
        /// </summary>
        private void ColleguesInitiated()
        {
            MRunOnUiThread.Run(context as Activity, () =>
            {
                try
                {
                    InitiateListView();
                    if (MainActivityHelper.actionbar != null)
                    {
                        MainActivityHelper.SetLogo();
                    }
                }
                catch (Exception ex)
                {
                    Logging.WriteLogEntry("Collegues OnResume " + ex.Message, 0);
                }

            }, "Collegues StatusDataHandler.colleguesInitiated", true);
        }

        /// <summary>
        /// Reverses OnResume's subscriptions. The colleguesInitiated handler is removed too, in
        /// case it was added and never fired.
        /// </summary>
        public override void OnPause()
        {
            base.OnPause();

            TeltaLix.MainFunctions.SetTabrootStatus((int)TabActivities.Collegues, false);

            StatusDataHandler.onUserStatusReceived -= OnStatusReceived;
            StatusDataHandler.onUserStatusesReceived -= OnStatusesReceived;
            StatusDataHandler.userstatusUpdate -= OnStatusReceived;
            UserStatuses.searchdatareceived -= SearchDataReceived;
            StatusDataHandler.colleguesInitiated -= ColleguesInitiated;

            this.MapOnPause();

            collegueadapter.refreshadaptercallback -= RefreshContactAdapter;
            collegueadapter.OnPause();

        }

        /// <summary>
        /// Both the list refresh and the map refresh are posted to the UI thread. The map is
        /// redrawn, without zoom, only while it is shown.
        /// </summary>
        private void OnStatusReceived(UserStatus us)
        {
            RefreshAdapter("OnStatusReceived");
            if (mapEnabled)
            {
                MRunOnUiThread.Run(context as Activity, () =>
                        {
                            UpdateMap(false);
                        }, "OnStatusReceived", true);
            }
        }

        private void RefreshContactAdapter()
        {
                RefreshAdapter("RefreshContactAdapter");
        }

        /// <summary>
        /// who is used only in log text. The adapter is checked again inside the posted action
        /// because the static field can change before that action runs. Exceptions from
        /// NotifyDataSetChanged are logged rather than thrown.
        /// </summary>
        private void RefreshAdapter(string who)
        {
            Logging.WriteLogEntry("Collegues RefreshAdapter >" + who, 0);
            if (collegueadapter != null)
            {
                MRunOnUiThread.Run(context as Activity, () =>
                {
                    try
                    {
                        Logging.WriteLogEntry("Collegues RefreshAdapter MRunOnUiThread " + who, 0);
                        if (collegueadapter != null)
                            collegueadapter.NotifyDataSetChanged();
                    }
                    catch (Exception e)
                    {
                        Logging.WriteLogEntry("Collegues Adapter " + who + " NotifyDataSetChanged failure: " + e.Message, 0);
                    }

                }, "Collegues RefreshAdapter", true);
            }
        }

        /// <summary>
        /// Only the Google map view is notified of low memory, and any exception from it is logged.
        /// </summary>
        public override void OnLowMemory()
        {
            
            base.OnLowMemory();
            if (mMapView != null)
            {
                try
                {
                    mMapView.OnLowMemory();
                }
                catch (Exception e)
                {
                    Logging.WriteLogEntry(e.Message, 0);
                }
            }
        }


        /// <summary>
        /// Neither the status list nor complete is read; every batch triggers a full list refresh
        /// and, while the map is shown, a redraw without zoom.
        /// </summary>
        private void OnStatusesReceived(List<UserStatus> userstatuses,  int complete)
        {
            try
            {
                RefreshAdapter("OnStatusesReceived");
                if (mapEnabled)
                {
                    MRunOnUiThread.Run(context as Activity, () =>
                    {
                        UpdateMap(false);
                    }, "OnStatusesReceived", true);
                }
            } catch (Exception e) { }
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
        }

    
        public void OnItemSelected(AdapterView parent, View view, int position, long id)
        {
               Logging.WriteLogEntry("Collegues OnItemSelected", 0);
        }

        public void OnNothingSelected(AdapterView parent)
        {
               Logging.WriteLogEntry("Collegues OnNothingSelected", 0);
        }

        /// <summary>
        /// Maps the current group type to a filter: 0 shows all, the ICD type shows hunt groups,
        /// Department shows the directory, and any other value falls back to favourites.
        /// </summary>
        public void SetCurrentSearchView()
        {
            switch (currentsearchgroup._groupType)
            {
                case 0:
                    SearchAllActivated();
                  break;
                case (int)TeltaLix.SearchFilter.IcdGroupSeatch:
                    SearchAcdActivated();
                    break;
                case (int)TeltaLix.SearchFilter.Department:
                    SearchDirActivated();
                    break;
                default:
                    SearchFavouriteActivated(); ;
                    break;
            }
        }

        /// <summary>
        /// Each Search*Activated method stores the group returned by SetSearchFilter, shows one
        /// list and hides the other views, sets the sort type for that group and updates the order
        /// icon.
        /// </summary>
        private void SearchAllActivated()
        {
            currentsearchgroup = LayoutHelper.SetSearchFilter(SearchFilter.All, favouriteserchbut, dirsearchbut, allsearchbut, acdgroupbut, mSearchView, insearchmode);
            StopICDGroupActivity();
            listHuntGroups.Visibility = Android.Views.ViewStates.Gone;
            listView.Visibility = Android.Views.ViewStates.Visible;
            mapview.Visibility = Android.Views.ViewStates.Gone;
            ConfClass.SetInitialSortTypeDependingOnGroup(currentsearchgroup.groupType);
            RefreshAdapter("allsearchbut.Click");
            MainActivityHelper.SetCollegueOrderIcon(context);
        }

        /// <summary>
        /// Same sequence as SearchAllActivated, but for the Favourites filter.
        /// </summary>
        private void SearchFavouriteActivated()
        {
            currentsearchgroup = LayoutHelper.SetSearchFilter(SearchFilter.Favourites, favouriteserchbut, dirsearchbut, allsearchbut, acdgroupbut, mSearchView, insearchmode);
            StopICDGroupActivity();
            listHuntGroups.Visibility = Android.Views.ViewStates.Gone;
            listView.Visibility = Android.Views.ViewStates.Visible;
            mapview.Visibility = Android.Views.ViewStates.Gone;
            ConfClass.SetInitialSortTypeDependingOnGroup(currentsearchgroup.groupType);
            RefreshAdapter("favouriteserchbut.Click");
            MainActivityHelper.SetCollegueOrderIcon(context);
        }

        /// <summary>
        /// Same sequence as SearchAllActivated, but for the Department filter.
        /// </summary>
        private void SearchDirActivated()
        {
            currentsearchgroup = LayoutHelper.SetSearchFilter(SearchFilter.Department, favouriteserchbut, dirsearchbut, allsearchbut, acdgroupbut, mSearchView, insearchmode);
            StopICDGroupActivity();
            listHuntGroups.Visibility = Android.Views.ViewStates.Gone;
            listView.Visibility = Android.Views.ViewStates.Visible;
            mapview.Visibility = Android.Views.ViewStates.Gone;
            ConfClass.SetInitialSortTypeDependingOnGroup(currentsearchgroup.groupType);
            RefreshAdapter("dirsearchbut.Click");
            MainActivityHelper.SetCollegueOrderIcon(context);
        }

        /// <summary>
        /// Unlike the other filters, this shows the hunt-group list and binds its adapter through
        /// startICDGroupActivity instead of refreshing the colleague adapter.
        /// </summary>
        private void SearchAcdActivated()
        {
            currentsearchgroup = LayoutHelper.SetSearchFilter(SearchFilter.IcdGroupSeatch, favouriteserchbut, dirsearchbut, allsearchbut, acdgroupbut, mSearchView, insearchmode);
            startICDGroupActivity();
            listHuntGroups.Visibility = Android.Views.ViewStates.Visible;
            listView.Visibility = Android.Views.ViewStates.Gone;
            mapview.Visibility = Android.Views.ViewStates.Gone;
            ConfClass.SetInitialSortTypeDependingOnGroup(currentsearchgroup.groupType);
            MainActivityHelper.SetCollegueOrderIcon(context);
        }

        /// <summary>
        /// The count, group and partial flag are not read. Any search result closes the pending
        /// dialog, refreshes the list and hides the spinner.
        /// </summary>
        private void SearchDataReceived(int count, CybebexGroup mgroup, bool spartial)
        {
            MRunOnUiThread.Run(context as Activity, () =>
            {
                if (pgview != null)
                {
                    pgview.Dismiss();
                    pgview.Dispose();
                    pgview = null;
                }
                Logging.WriteLogEntry("Collegues UserStatuses.searchdatareceived", 0);
                collegueadapter.NotifyDataSetChanged();
                if (searchprogress != null)
                {
                    searchprogress.Visibility = Android.Views.ViewStates.Gone;
                }
            }, "Collegues SearchDataReceived", true);
        }

        /// <summary>
        /// With init true, it registers this fragment as the query listener and adds an anonymous
        /// click handler to each button that exists; each such call adds another handler per
        /// button. With init false, it only re-applies the view layout and the current filter.
        /// Errors are shown and logged.
        /// </summary>
        public void setupSearchView(bool init = true)
        {
            try
            {
                Logging.WriteLogEntry("Collegues setupSearchView", 0);
                if (init)
                {
                    mSearchView.SetOnQueryTextListener(this);
                    LayoutHelper.SetupColleguesViews(context, collegueadapter.isSearching, mSearchBar, mSearchView, listView, listHuntGroups, mapview);

                    if (allsearchbut != null)
                    {
                        allsearchbut.Click += delegate
                        {
                            SearchAllActivated();
                        };
                    }

                    if (favouriteserchbut != null)
                    {
                        favouriteserchbut.Click += delegate
                        {
                            SearchFavouriteActivated();
                        };
                    }

                    if (dirsearchbut != null)
                    {
                        dirsearchbut.Click += delegate
                        {
                            SearchDirActivated();
                        };
                    }

                    if (acdgroupbut != null)
                    {
                        acdgroupbut.Click += delegate
                        {
                            SearchAcdActivated();    
                        };
                    }
                }
                else
                {
                    LayoutHelper.SetupColleguesViews(context, collegueadapter.isSearching, mSearchBar, mSearchView, listView, listHuntGroups, mapview);
                    SetCurrentSearchView();
                }

            }
            catch (Exception e) 
            {
                MessageBox.Show(context, "setupSearchView exception; " + e.Message);
                Logging.WriteLogEntry(e, "setupSearchView", 0);
            }
        }

        /// <summary>
        /// Returning false lets SearchView run its default submit handling, since searching already
        /// happens as the text changes.
        /// </summary>
        public bool OnQueryTextSubmit(string query)
        {
            Logging.WriteLogEntry("Collegues OnQueryTextSubmit", 0);
            return false;
        }

        /// <summary>
        /// Routes text to the colleague adapter's search for any non-ICD group, or when there is no
        /// group, and to the hunt-group filter for the ICD group. Returning true marks the change
        /// as handled.
        /// </summary>
        public bool OnQueryTextChange(string newText)
        {
            Logging.WriteLogEntry("Collegues OnQueryTextChange", 0);
            if (insearchmode)
            {
                if (currentsearchgroup == null || currentsearchgroup.groupType != (int)SearchFilter.IcdGroupSeatch)
                {
                    collegueadapter.SearchString = newText;
                    collegueadapter.StartSearch(newText, currentsearchgroup);
                }
                else
                {
                    if (huntgroupadapter != null)
                        huntgroupadapter.setSearch(newText);
                }
            }

            return true;
        }

        /// <summary>
        /// Rows with no user at that position are ignored. Otherwise the colleague popup opens, the
        /// same as a plain item click.
        /// </summary>
        private void HandleListClick(int position)
        {
            UserStatus us = null;

            us = collegueadapter.GetItemAtPosition(position);

            if (us != null)
            {
                ColleguePopup.ShowColleguePopup(context, us);
            }

         }

        protected void OnUserStatusClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            var us = collegueadapter.GetItemAtPosition(e.Position);

            if (us != null)
            {
                ColleguePopup.ShowColleguePopup(context, us);
            }
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            return base.OnOptionsItemSelected(item);
        }

        public override void OnPrepareOptionsMenu(IMenu menu)
        {
            Logging.WriteLogEntry("Collegues OnPrepareOptionsMenu", 0);
        }

    }
}
