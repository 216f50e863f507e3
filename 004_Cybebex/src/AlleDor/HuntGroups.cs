/*
 * Shows the hunt groups for one user status and lets the user change the login state of one group
 * or of all groups at once. The static us must be assigned before the activity starts. OnCreate
 * compares its userid with the own user id to choose between the own-status event and the general
 * status event, and OnDestroy detaches from that same event. Incoming statuses for the shown user
 * replace the adapter's status and rebuild its rows on the UI thread. Row taps and the two menu
 * entries pass their action to LoadMenu, HandleRequest or ConfClass, and any failure text is shown
 * in a message box.
 */
using Android.App;
using Android.Content;
using Android.OS;
using TeltaLix;
using System;
using Android.Widget;
using Android.Views;
using Cybebex;
using GartaTec;
using GeoJSON.Net.Geometry;
using GeoJSON.Net.Feature;
using GeoJSON.Net.Geometry;
using Mapbox;
using static TeltaLix.MobComm;


namespace AlleDor
{
	[Activity(Label = "HuntGroups")]			
	public class HuntGroups : Activity
	{
		HuntGroupsAdapter huntgroupsadapter;
		ListView listviewHuntGroups;
        /// <summary>
        /// Set by the caller before the activity starts and read in OnCreate and
        /// OnPrepareOptionsMenu. For the own user it is replaced with
        /// StatusDataHandler.myuserstatus.
        /// </summary>
        public static UserStatus us;
        /// <summary>
        /// True when the shown status belongs to the own user; it decides which status event is
        /// subscribed here and unsubscribed in OnDestroy.
        /// </summary>
        public bool mystatus;

		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);

            LayoutHelper.SetContextTheme(this, "AppThemeDay", "AppThemeNight");

            SetContentView(CybebexRes.getResId("HuntGroups", this, CybebexRes.ResourceTypes.layout));

            ActionBar.Title = "groupsdefaultgroups".translate();
            ActionBar.Subtitle = "";
            ActionBar.SetIcon(CybebexRes.getResId("konference24", this, CybebexRes.ResourceTypes.drawable));

            // Requires us to be non-null on entry, because its userid is read before anything here
            // assigns it.
            mystatus = us.userid.Equals(ConfClass.myuserid);

            listviewHuntGroups = FindViewById<ListView>(CybebexRes.getResId("listHuntGroups", this, CybebexRes.ResourceTypes.id));
            LayoutHelper.SetListViewDivider(this, listviewHuntGroups);

            if (mystatus)
            {
                // For the own user the shared own-status object is used, so the list starts from
                // the latest state that StatusDataHandler holds.
                us = StatusDataHandler.myuserstatus;
                StatusDataHandler.onMyUserStatusReceived += UpdateStatus;
            }
            else
            {
                StatusDataHandler.onUserStatusReceived += UpdateStatus;
            }

            // The adapter gets the same status object; UpdateStatus later compares incoming ids
            // with the adapter's copy.
            huntgroupsadapter = new HuntGroupsAdapter(this, us);
			listviewHuntGroups.Adapter = huntgroupsadapter;

            listviewHuntGroups.ItemClick += (sender, e) =>
            {
                // The tapped position is used as an index into the adapter's acdgroupsfixed list.
                AcdGroup acdgroup = huntgroupsadapter.acdgroupsfixed[e.Position];
                // The menu is looked up with 9 and the group's current loggedin flag, so the
                // chosen action depends on whether the group is logged in. A null menu means the
                // tap does nothing.
                ClientMenu.menu menu = LoadMenu.GetMenuByMotherStat(9, acdgroup.loggedin, 0, 0);
                if (menu != null)
                {
                    // Inputs are cleared first and slot 0 is then filled with the group's floating
                    // extension number, so the request sees only this value.
                    ConfClass.ClearFormItemInputs();
                    ConfClass.CURRENTINPUT[0] = acdgroup.floatingextnumber;
                    string msg = HandleRequest.HandleReq(ref menu);
                    if (!msg.Equals("OK"))
                        MessageBox.Show(this, msg);
                }
            };

            listviewHuntGroups.ItemsCanFocus = true;
        }

        ////////////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>   Update status. </summary>
        ///
        /// <param name="us">   The us. </param>
        ////////////////////////////////////////////////////////////////////////////////////////////////////

        public void UpdateStatus(UserStatus us)
        {
            // This can be raised off the UI thread; the adapter data is rebuilt and the list
            // refreshed on the UI thread.
            if (!us.userid.Equals(huntgroupsadapter.us.userid))
                return;
            MRunOnUiThread.Run(this, () =>
            {
                huntgroupsadapter.us = us;
                huntgroupsadapter.UpdateHuntGroupItems();
                huntgroupsadapter.NotifyDataSetChanged();
            }, "HuntGroups UpdateStatus", true);
        }

        private void LoginLogoutAll(bool login)
        {
            ClientMenu.menu menu = null;
            if (login)
            {
                menu = LoadMenu.GetMenuByMotherStat(3, false, 0, 0);
            }
            else
            {
                menu = LoadMenu.GetMenuByMotherStat(3, true, 0, 0);
            }
            if (menu != null)
            {
                ConfClass.ClearFormItemInputs();
                string msg = HandleRequest.HandleReq(ref menu);
                if (!msg.Equals("OK"))
                    MessageBox.Show(this, msg);
            }
        }
        public override bool OnOptionsItemSelected(Android.Views.IMenuItem item)
        {
            string msg = String.Empty;

            // Ids 11 and 12 are the items added in OnPrepareOptionsMenu, calling LoginLogoutAllICD
            // with true and false. A false return shows the message it filled in, and the base
            // call still runs for every item.
            switch (item.ItemId)
            {
                case 11:
                    if (!ConfClass.LoginLogoutAllICD(true, ref msg))
                    {
                        MessageBox.Show(this, msg);
                    }
                    break;
                case 12:
                    if (!ConfClass.LoginLogoutAllICD(false, ref msg))
                    {
                        MessageBox.Show(this, msg);
                    }
                    break;
            }
            return base.OnOptionsItemSelected(item);
        }

        public override bool OnPrepareOptionsMenu(Android.Views.IMenu menu)
        {
            // The two items are added only when the shown status reports MyStatus.
            if (us.MyStatus)
            {
                int imagesize = LayoutHelper.GetIconSize(1);

                // Group 3 is removed before the items are added, so repeated menu preparation does
                // not pile up duplicates.
                menu.RemoveGroup(3);

                var loginall =  menu.Add(3, 11, 11, "Login all");
                loginall.SetShowAsAction(ShowAsAction.IfRoom);
                loginall.SetIcon(AndroidHelpers.resize(this, CybebexRes.GetImageView("login_all5", this), imagesize, imagesize));
                loginall.SetVisible(true);

                var logoutall = menu.Add(3, 12, 12, "Logout all");
                logoutall.SetShowAsAction(ShowAsAction.IfRoom);
                logoutall.SetIcon(AndroidHelpers.resize(this, CybebexRes.GetImageView("logout_all5", this), imagesize, imagesize));
                logoutall.SetVisible(true);
            }
            return base.OnPrepareOptionsMenu(menu);
        }

        protected override void OnPause()
        {
            StatusDataHandler.datacallback -= StatusDataHandler_datacallback;
            base.OnPause();
        }

        protected override void OnDestroy()
        {
            // Detaches from the same event that OnCreate chose through mystatus.
            if (mystatus)
                StatusDataHandler.onMyUserStatusReceived -= UpdateStatus;
            else
                StatusDataHandler.onUserStatusReceived -= UpdateStatus;
            base.OnDestroy();
        }

        protected override void OnResume()
        {
            base.OnResume();
            LayoutHelper.SetContextTheme(this, "AppThemeDay", "AppThemeNight");
            if (ActionBar != null)
            {
                ActionBar.SetBackgroundDrawable(LayoutHelper.viewbackgrounddrawable);
            }
            // Attached on every resume and removed in OnPause, or by the handler itself on its
            // first call, so it is attached at most once at a time.
            StatusDataHandler.datacallback += StatusDataHandler_datacallback;
        }

        private void StatusDataHandler_datacallback(UserStatus us)
        {
            // Detaches itself, so each resume delivers at most one call.
            StatusDataHandler.datacallback -= StatusDataHandler_datacallback;
        }
    }
}
