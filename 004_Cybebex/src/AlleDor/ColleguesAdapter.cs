/*
 * Presents a colleague presence list to an Android list view, switching between a full list and a
 * filtered search list. While not searching, the items list is rebuilt from the shared
 * StatusDataHandler.colleguesstatus collection on the UI thread whenever a status event arrives.
 * While searching, searchitems is updated in place, and Count, the indexer and GetView each run
 * the same Filter call so their positions agree. Status events reach the adapter only between
 * OnResume and OnPause, and most changes end in refreshadaptercallback, which is how subscribers
 * learn to redraw. The list rebuild, the in-place update and UserExists all lock
 * colleguesstatus.SyncRoot.
 */
using System;
using System.Collections.Generic;


using Android.App;
using Android.Content;
using Android.Media;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using TeltaLix;
using Newtonsoft.Json;
using Android.Graphics.Drawables;
using GartaTec;
using UserStatus = TeltaLix.MobComm.UserStatus;
using CybebexGroup = TeltaLix.MobComm.CybebexGroup;

namespace AlleDor
{
    public class ColleguesAdapter : BaseAdapter<UserStatus>, ICybebexDataSoource
    {
        /// <summary>
        /// View type ids returned by GetItemViewType; section headers use a separate, shorter
        /// layout in GetView.
        /// </summary>
        private const int TYPE_SECTION_HEADER = 0;
        private const int TYPE_SECTION_ITEM = 1;

        /// <summary>
        /// Contents shown outside search mode; RefreshItems clears it, refills it from
        /// StatusDataHandler.colleguesstatus and sorts it whenever the adapter is not searching.
        /// </summary>
        public UserStatuses items;
        /// <summary>
        /// Source for the search view; Filter is applied to it on every Count, indexer and GetView
        /// call rather than keeping one filtered result.
        /// </summary>
        public UserStatuses searchitems;
        /// <summary>
        /// Selects which list backs Count, the indexer, GetItemAtPosition and GetView. In GetView
        /// it also hides the checkbox, chat counter, map marker and picture.
        /// </summary>
        public bool isSearching;

        /// <summary>
        /// When true and not searching, rows show a checkbox, ticked for users whose userid is a
        /// key in ContactPicker.usersselected.
        /// </summary>
        public bool multiple;

        public int ListviewHeight;

        #region api

        /// <summary>
        /// Subscribes to the static StatusDataHandler events. Each call adds another handler, so it
        /// must be paired one-to-one with OnPause; otherwise every event triggers repeated
        /// refreshes and the static events keep this adapter reachable.
        /// </summary>
        public void OnResume()
        {
            StatusDataHandler.onUserStatusReceived += onUserStatusReceived;
            StatusDataHandler.onUserStatusesReceived += StatusDataHandler_OnSearchUserStatusesReceived;
            StatusDataHandler.onMyUserStatusReceived += onMyUserStatusReceived;
            StatusDataHandler.listviewUpdate += listviewUpdate;
        }

        public void OnPause()
        {
            StatusDataHandler.onUserStatusReceived -= onUserStatusReceived;
            StatusDataHandler.onUserStatusesReceived -= StatusDataHandler_OnSearchUserStatusesReceived;
            StatusDataHandler.onMyUserStatusReceived -= onMyUserStatusReceived;
            StatusDataHandler.listviewUpdate -= listviewUpdate;
        }

        #endregion

        /// <summary>
        /// Raised after list contents or search state change so that a subscriber can redraw; this
        /// class does not call NotifyDataSetChanged itself.
        /// </summary>
        public event RefreshAdapter refreshadaptercallback;
        public delegate void RefreshAdapter();

        #region SearchString

        private string _searchString;

        /// <summary>
        /// Setting the value raises refreshadaptercallback at once, before the caller changes any
        /// other search state; StartSearch and StopSearch raise it again after changing
        /// isSearching.
        /// </summary>
        public string SearchString
        {
            get
            {
                return _searchString;
            }
            set
            {
                _searchString = value;
                if (refreshadaptercallback != null)
                {
                    refreshadaptercallback();
                }
            }
        }

        #endregion

        #region statuscallbacks

        /// <summary>
        /// Replaces the entry with the same userid or appends the status, then mirrors it into the
        /// search list and schedules a rebuild. When not searching, RefreshItems clears items and
        /// refills it from colleguesstatus anyway, so this in-place change only matters until that
        /// UI-thread rebuild runs. Exceptions in the update are logged, and the refresh still
        /// happens.
        /// </summary>
        public void onUserStatusReceived(UserStatus us)
        {
            try
            {
                bool exits = false;
                // The lock is the shared collection's SyncRoot, so this update cannot interleave
                // with the rebuild in RefreshItems or with UserExists.
                lock (StatusDataHandler.colleguesstatus.SyncRoot)
                {
                    for (int x = 0; x < items.Count; x++)
                    {
                        if (items[x].userid.Equals(us.userid))
                        {
                            items[x] = us;
                            exits = true;
                            break;
                        }
                    }
                    if (!exits)
                    {
                        // No entry with this userid was found; for example, a status for a new
                        // user id appends one row.
                        items.Add(us, true);
                    }
                }
            }
            catch (Exception e)
            {
                Cybebex.Logging.WriteLogEntry(e, "ColleguesAdapter onUserStatusReceived", 0, true);
            }

            // Search results are kept current here because RefreshItems never touches searchitems.
            if (this.isSearching && searchitems != null)
            {
                searchitems.UpdateFilteredUsers(us);
            }
            RefreshItems();
        }

        /// <summary>
        /// Batch counterpart of onUserStatusReceived. Only the search list is updated directly; the
        /// normal list is left to the rebuild in RefreshItems.
        /// </summary>
        private void StatusDataHandler_OnSearchUserStatusesReceived(List<UserStatus> userstatuses, int complete)
        {
            if (this.isSearching && searchitems != null)
            {
                searchitems.UpdateFilteredUsers(userstatuses);
            }
            RefreshItems();
        }

        public void onMyUserStatusReceived(TeltaLix.MobComm.UserStatus us)
        {
            RefreshItems();
        }

        public void listviewUpdate()
        {
            RefreshItems();
        }

        #endregion

        public string filterpara = "";

        /// <summary>
        /// The activity is used both for posting to the UI thread and for inflating rows; without
        /// it RefreshItems does nothing. _contactpicker is stored and passed to every Filter call.
        /// </summary>
        public ColleguesAdapter(Android.App.Activity context, int _contactpicker)
        {
            this.contactpicker = _contactpicker;
            this.context = context;
            items = new UserStatuses(false);
            searchitems = new UserStatuses(false);
        }

        /// <summary>
        /// The position is used as the id, so ids shift whenever the list is rebuilt or the filter
        /// changes.
        /// </summary>
        public override long GetItemId(int position)
        {
            Cybebex.Logging.WriteLogEntry("ColleguesAdapter GetItemId("+position+")", 0, true);
            return position;
        }

        /// <summary>
        /// The search path filters with the same arguments as Count and GetView, so a position
        /// means the same row in all three.
        /// </summary>
        public override UserStatus this[int position]
        {
            get
            {
                Cybebex.Logging.WriteLogEntry("ColleguesAdapter this["+position+"]", 0, true);
                if (isSearching)
                {
                    UserStatuses us = searchitems.Filter(this.SearchString,ContactFilterType,filterpara,this.contactpicker);
                    return us.Data.GetItem(position);
                }
                else
                {
                    return items.Data[position];
                }
            }
        }

        /// <summary>
        /// Empties only the search list; the normal list is rebuilt from colleguesstatus by the
        /// RefreshItems call.
        /// </summary>
        public void ClearData()
        {
            Cybebex.Logging.WriteLogEntry("ColleguesAdapter ClearData", 0, true);
            searchitems.Clear();
            RefreshItems();
        }

        /// <summary>
        /// Does the rebuild inside Cybebex.MRunOnUiThread.Run with the stored activity. With a null
        /// context nothing is rebuilt and the callback is not raised.
        /// </summary>
        public void RefreshItems()
        {
            Cybebex.Logging.WriteLogEntry("ColleguesAdapter RefreshItems", 0, true);
            if (context != null)
            {
                Cybebex.MRunOnUiThread.Run(this.context, () =>
                    {
                        Cybebex.Logging.WriteLogEntry("ColleguesAdapter RefreshItems MRunOnUiThread", 0, true);
                        // While searching, only the callback runs; the search list is kept up to
                        // date by the status handlers.
                        if(!this.isSearching)
                            if(StatusDataHandler.colleguesstatus != null)
                            {
                                lock (StatusDataHandler.colleguesstatus.SyncRoot)
                                {
                                    try
                                    {
                                        if (items.Count > 0)
                                        {
                                            items.Clear();
                                        }
                                        // The refill is followed by a sort, so rows come out in
                                        // UserStatuses' own sort order whatever the order of
                                        // colleguesstatus.
                                        items.AddRange(StatusDataHandler.colleguesstatus);
                                        items.Sort();
                                    }
                                    catch (Exception e)
                                    {
                                        Cybebex.Logging.WriteLogEntry(e, "Collegues Adapter RefreshItems", 0, true);
                                    }
                                }
                            }
                        if (this.refreshadaptercallback != null)
                        {
                            refreshadaptercallback();
                        }
                    }, "ColleguesAdapter RefreshItems", true);
            }
        }

        /// <summary>
        /// Answers from the item field, which GetView sets to the last row it rendered. A section
        /// header gives TYPE_SECTION_HEADER; any other item, or no row rendered yet, gives
        /// TYPE_SECTION_ITEM.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            Cybebex.Logging.WriteLogEntry("ColleguesAdapter GetItemViewType " + position, 0, true);
            if (item != null)
            {
                if (item.UserType == TeltaLix.UserType.Section)
                {
                    return TYPE_SECTION_HEADER;
                    
                }
                else
                {
                    return TYPE_SECTION_ITEM;
                }
            }
            else
            {
                return TYPE_SECTION_ITEM;
            }
        }

        /// <summary>
        /// Returns null instead of failing when the position is past the end or a list is missing;
        /// for example, with 3 rows, position 3 gives null.
        /// </summary>
        public UserStatus GetItemAtPosition(int position)
        {
            Cybebex.Logging.WriteLogEntry("ColleguesAdapter GetItemAtPosition " +position , 0, true);
            if (isSearching)
            {
                // Count runs the filter as well, so this path filters searchitems twice.
                if (this.Count > position)
                {
                    UserStatuses us = searchitems.Filter(this.SearchString,ContactFilterType, filterpara, this.contactpicker);
                    return us.Data.GetItem(position);
                }
                else
                {
                    return null;
                }
            }
            else
            {
                if (items != null)
                {
                    if (items.Data != null)
                    {
                        if (items.Data.Count > position)
                        {
                            return items.Data[position];
                        }
                        else
                        {
                            return null;
                        }
                    }
                    else
                    {
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Reported to the list view; any exception during filtering or counting is logged and
        /// reported as zero rows.
        /// </summary>
        public override int Count
        {
            get
            {
                Cybebex.Logging.WriteLogEntry("ColleguesAdapter Count", 0, true);
                try
                {
                    if (isSearching)
                    {
                        if (this.searchitems != null)
                        {
                            // The count comes from the same Filter call as the indexer and
                            // GetView, so all three see the same rows as long as the search string
                            // and filter fields stay unchanged between calls.
                            UserStatuses us = this.searchitems.Filter(this.SearchString,this.ContactFilterType, filterpara, this.contactpicker);
                            return us.Data.GetCount();
                        }
                        else
                        {
                            return 0;
                        }
                    }
                    else
                    {
                        if (items != null)
                        {
                            return this.items.Data.Count;
                        }
                        else
                        {
                            return 0;
                        }
                    }
                }
                catch (Exception e)
                {
                    Cybebex.Logging.WriteLogEntry(e, "CollegueAdapter Count", 0, true);
                    return 0;
                }
            }
        }

        #region searching

        /// <summary>
        /// Starts or updates a search. A non-null group is stored in the static
        /// UserStatuses.mgroup, which all UserStatuses share; for the group type all with a blank
        /// filter, existing search results are dropped. The callback is raised twice: once by the
        /// SearchString setter while isSearching still holds its previous value, and once after the
        /// flag is set.
        /// </summary>
        public void StartSearch(string filter, CybebexGroup mgroup)
        {
            Cybebex.Logging.WriteLogEntry("ColleguesAdapter StartSearch", 0, true);
            if (mgroup != null)
            {
                UserStatuses.mgroup = mgroup;
                if (mgroup.groupType == Cybebex.GroupTypes.all)
                {
                    if (string.IsNullOrWhiteSpace(filter))
                    {
                        if (searchitems != null)
                        {
                            if (searchitems.Count > 0)
                            {
                                searchitems.Clear();
                            }
                        }
                    }
                }
            }
            this.SearchString = filter;
            this.isSearching = true;
            if (this.refreshadaptercallback != null)
            {
                refreshadaptercallback();
            }

        }

        /// <summary>
        /// Ends search mode. The SearchString setter raises the callback with an empty filter while
        /// isSearching is still true. Pending searches on both lists are interrupted only if a
        /// search was active. Then the flag and the static UserStatuses.currentgroup are cleared,
        /// and the callback is raised again for the normal list.
        /// </summary>
        public void StopSearch()
        {
            
            Cybebex.Logging.WriteLogEntry("ColleguesAdapter StopSearch", 0, true);
            Cybebex.ConfClass.StopMonitoringSearch();
            this.SearchString = "";
            if (isSearching)
            {
                if (searchitems != null)
                {
                    searchitems.InteruptSearch();
                }
            }
            if (isSearching)
            {
                if (items != null)
                {
                    items.InteruptSearch();
                }
            }
            this.isSearching = false;
            UserStatuses.currentgroup = null;
            if (this.refreshadaptercallback != null)
            {
                refreshadaptercallback();
            }
        }



        #endregion

        #region getview


        /// <summary>
        /// Passed unchanged to every Filter call.
        /// </summary>
        public int contactpicker;
        Activity context;
        /// <summary>
        /// Passed to every Filter call together with filterpara.
        /// </summary>
        public int ContactFilterType;

        /// <summary>
        /// Last item rendered by GetView; GetItemViewType reads it, so its value depends on the
        /// order in which rows were drawn.
        /// </summary>
        public MobComm.UserStatus item;
        /// <summary>
        /// Builds one row for a position. A new view is inflated on each call rather than filling
        /// convertView, so convertView is returned only if an exception happens before inflation.
        /// Section items get the header layout and return early; other items get the full row, with
        /// more detail shown outside search mode.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            Cybebex.Logging.WriteLogEntry("ColleguesAdapter GetView " + position, 0, true);
            View view = convertView;
            try
            {
                if (this.isSearching)
                {
                    UserStatuses us = searchitems.Filter(this.SearchString,ContactFilterType, filterpara, this.contactpicker);
                    item = us.Data.GetItem(position);
                }
                else
                {
                    item = items.Data.GetItem(position);
                }
                if (item.UserType == TeltaLix.UserType.Section)
                {
                    view = context.LayoutInflater.Inflate(Cybebex.CybebexRes.getResId("SectionHeader", context, Cybebex.CybebexRes.ResourceTypes.layout), null);
                    // Headers are half the height of user rows; for example, a rowheight of 120
                    // gives 60-pixel headers.
                    view.LayoutParameters = new AbsListView.LayoutParams(Android.Views.ViewGroup.LayoutParams.MatchParent, Cybebex.LayoutHelper.rowheight/2);

                    TextView headerView = view.FindViewById<TextView>(Cybebex.CybebexRes.getResId("Text1", context, Cybebex.CybebexRes.ResourceTypes.id));
                    headerView.Text = item.Name;
                    headerView.SetBackgroundColor(Cybebex.LayoutHelper.GetColor(TeltaLix.Colours.BackgroundColour));
                    return view;
                }

                view = context.LayoutInflater.Inflate(Cybebex.CybebexRes.getResId("ColleguesRow", context, Cybebex.CybebexRes.ResourceTypes.layout), null);
                view.LayoutParameters = new AbsListView.LayoutParams(Android.Views.ViewGroup.LayoutParams.MatchParent, Cybebex.LayoutHelper.rowheight);
                CheckedTextView cb = view.FindViewById<CheckedTextView>(Cybebex.CybebexRes.getResId("text1", context, Cybebex.CybebexRes.ResourceTypes.id));
                ImageView onhookoffhook = view.FindViewById<ImageView>(Cybebex.CybebexRes.getResId("onhookoffhook", context, Cybebex.CybebexRes.ResourceTypes.id));
                ImageView position_mapview = view.FindViewById<ImageView>(Cybebex.CybebexRes.getResId("position", context, Cybebex.CybebexRes.ResourceTypes.id));
                ImageView imageview = view.FindViewById<ImageView>(Cybebex.CybebexRes.getResId("Image", context, Cybebex.CybebexRes.ResourceTypes.id));
                LinearLayout statusline = view.FindViewById<LinearLayout>(Cybebex.CybebexRes.getResId("statusline", context, Cybebex.CybebexRes.ResourceTypes.id));
                TextView chatcount = view.FindViewById<TextView>(Cybebex.CybebexRes.getResId("chatcount", context, Cybebex.CybebexRes.ResourceTypes.id));

                view.FindViewById<TextView>(Cybebex.CybebexRes.getResId("Text1", context, Cybebex.CybebexRes.ResourceTypes.id)).Text = item.Name;
                view.FindViewById<TextView>(Cybebex.CybebexRes.getResId("Text2", context, Cybebex.CybebexRes.ResourceTypes.id)).Text = Cybebex.ConfClass.GetTitle(item);
                bool haspos = GartaTec.MapHelper.ValidLocation(item);
                view.FindViewById<TextView>(Cybebex.CybebexRes.getResId("Text3", context, Cybebex.CybebexRes.ResourceTypes.id)).Text = Cybebex.ConfClass.GetSubtitle(item, haspos);
                // TextView marquee scrolling only runs while the view is selected, so the subtitle
                // is marked selected.
                view.FindViewById<TextView>(Cybebex.CybebexRes.getResId("Text3", context, Cybebex.CybebexRes.ResourceTypes.id)).Selected = true;

                // The hook icon is shown only when pbxused is 1 and the row is not a public chat.
                // The image name comes from MobComm.GetOnHookOffHookImage, with the dialing value
                // converted to an int.
                if (item.pbxused == 1 && item.UserType != TeltaLix.UserType.Publicschat)
                {
                    onhookoffhook.Visibility = ViewStates.Visible;
                    onhookoffhook.SetImageResource(Cybebex.CybebexRes.getResId(MobComm.GetOnHookOffHookImage(Cybebex.StringExtensions.ToInt(item.dialing), 5), context, Cybebex.CybebexRes.ResourceTypes.drawable));
                }
                else
                {
                    onhookoffhook.Visibility = ViewStates.Gone;
                }


                // The status line background is chosen from the availability converted to an int,
                // and applies in both modes.
                statusline.SetBackgroundResource(Cybebex.LayoutHelper.StatusLineFromAvailability(Cybebex.StringExtensions.ToInt(item.Available)));
                if (!isSearching)
                {

                    // Selection state is read from the static ContactPicker.usersselected by
                    // userid, so rows redrawn after a selection change show the new tick.
                    if (multiple)
                    {
                        if ((ContactPicker.usersselected != null) && ContactPicker.usersselected.ContainsKey(item.userid))
                        {
                            cb.Checked = true;
                        }
                        else
                        {
                            cb.Checked = false;
                        }
                        cb.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        if (cb != null)
                        {
                            cb.Visibility = ViewStates.Gone;
                        }
                        else
                        {
                            Cybebex.Logging.WriteLogEntry("View error", 0, true);
                        }
                    }

                    if (haspos)
                    {
                        position_mapview.Visibility = ViewStates.Visible;
                        position_mapview.SetImageResource(Cybebex.CybebexRes.getResId("position", context, Cybebex.CybebexRes.ResourceTypes.drawable));
                    }
                    else
                    {
                        position_mapview.Visibility = ViewStates.Gone;
                    }

                    try
                    {
                        // Only out-of-memory failures are handled here; any other exception falls
                        // to the outer catch, and the partly filled row is returned.
                        Cybebex.AndroidHelpers.SetUserStatusPic(context, item, imageview, statusline, Cybebex.LayoutHelper.rowheight, Cybebex.LayoutHelper.rowheight,false,false,false);
                    }
                    catch (OutOfMemoryException oe)
                    {
                        Cybebex.Logging.WriteLogEntry(oe, "SetUserStatusPic", 2, true);
                    }

                    if (item.UserType == TeltaLix.UserType.Publicschat)
                    {
                        chatcount.Visibility = ViewStates.Invisible;
                    }


                    // Counter visibility is decided from messageswaiting as an int, after the
                    // public-chat check above, and sets visibility again. For example, "3" shows
                    // the green counter with the text 3, while "0" hides it.
                    if ((chatcount != null) && (Cybebex.StringExtensions.ToInt(item.messageswaiting) > 0))
                    {
                        chatcount.Visibility = ViewStates.Visible;
                        chatcount.SetBackgroundResource(Cybebex.CybebexRes.getResId("counterbackgreen", context, Cybebex.CybebexRes.ResourceTypes.drawable));
                        chatcount.Text = item.messageswaiting;
                    }
                    else
                    {
                        chatcount.Visibility = ViewStates.Gone;
                    }

                }
                else
                {
                    // Search rows show only the names, subtitles, hook icon and status line.
                    cb.Visibility = ViewStates.Gone;
                    chatcount.Visibility = ViewStates.Gone;
                    position_mapview.Visibility = ViewStates.Gone;
                    imageview.Visibility = ViewStates.Gone;
                }
                // Swipe behaviour is attached to user rows only, because section headers returned
                // earlier.
                Cybebex.LayoutHelper.SetupSwipeCell(this.context, view, CybebexSwipeItemTypes.CollegueRow, item);
                
            }
            catch (Exception e)
            {
                // Any failure is logged, and the view is returned as far as it got.
                Cybebex.Logging.WriteLogEntry(e, "Exception in get getview collegues " , 0, true);
            }
            return view;
        }

        /// <summary>
        /// Linear scan of items by userid under the shared lock. StatusDataHandler.colleguesstatus
        /// must not be null, since its SyncRoot is read to take the lock.
        /// </summary>
        public bool UserExists(UserStatus usin)
        {
            bool exits = false;
            lock (StatusDataHandler.colleguesstatus.SyncRoot)
            {
                foreach (UserStatus us in items)
                {
                    if (us.userid.Equals(usin.userid))
                    {
                        exits = true;
                        break;
                    }
                }
            }
            return exits;
        }

        #endregion
    }
}
