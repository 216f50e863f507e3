/*
 * Supplies hunt (ACD) groups to a list view in one of two modes. When built with a UserStatus, it
 * lists that user's groups and shows each group's logged-in state. When built with null, it
 * fetches every group on a worker thread and shows a generic icon instead. FilterSort keeps the
 * matches for the static search text in acdgroupsfixed and raises handlegroupsrefresh, while
 * Count, the indexer and GetView read acdgroups. The info icon in each row opens HuntGroupsInfo
 * for that group.
 */
using System;

using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;


using static TeltaLix.MobComm;

using Android.OS;
using System.Linq;

using Cybebex;
using GartaTec;


namespace AlleDor
{
	public class HuntGroupsAdapter : BaseAdapter<AcdGroup>, TeltaLix.ICybebexDataSoource
	{
		private List<AcdGroup> acdgroups;

		/// <summary>
		/// Holds the groups whose extension number or name contains the search text, or the same
		/// list object as acdgroups when there is no search.
		/// </summary>
		public List<AcdGroup> acdgroupsfixed;
		public Activity context;

		public UserStatus us;

		/// <summary>
		/// True when the shown status belongs to the signed-in user; set only when a UserStatus is
		/// given.
		/// </summary>
		public Boolean itsme;

		public Boolean allgroups;

		/// <summary>
		/// Static, so the search text is shared by every instance of the adapter and outlives any
		/// one of them.
		/// </summary>
		public static String search = string.Empty;


		public delegate void HandleGroupsRefresh();
		/// <summary>
		/// Raised at the end of every FilterSort, including the one that runs on the worker thread
		/// after the full group list is fetched.
		/// </summary>
		public event HandleGroupsRefresh handlegroupsrefresh;

		public void OnResume ()
		{
		}

		public void OnPause ()
		{
		}

		public HuntGroupsAdapter (Activity context, UserStatus _us) 
		{
			
			this.context = context;
			this.us = _us;


			if (us != null){
				itsme = us.userid.Equals (ConfClass.myuserid);
				allgroups = false;
			}
			else {
				allgroups = true;
			}

			UpdateHuntGroupItems ();
		}

		public override long GetItemId (int position)
		{
			return position;
		}
		public override AcdGroup this [int position]
		{
			get {
				return acdgroups [position];
			}
		}
		public override int Count
		{
			get {
				if (acdgroups == null) {
					return 0;
				} else {
					return acdgroups.Count();
				}
			}
		}


		public void setSearch(String _search){

			search = _search; 
			FilterSort ();
		}


		public void FilterSort(){


			// The match is a case-sensitive substring test. For example, a search of "12" keeps a
			// group with extension "3120" but not one named only "Sales".
			if (!string.IsNullOrWhiteSpace (search)) {
				acdgroupsfixed = new List<AcdGroup> ();
				foreach (AcdGroup group in acdgroups) {
					if (group.floatingextnumber.Contains (search) || group.AcdGroupName.Contains (search)) {
						acdgroupsfixed.Add (group);
					}
				}
			} else {
				acdgroupsfixed = acdgroups;
			}

			if (handlegroupsrefresh != null) {
				handlegroupsrefresh ();
			}
		}

		public void UpdateHuntGroupItems (){
			if (us != null) {
				// Copies the user's groups into a new list, so filtering never changes us.Groups.
				// A null Groups gives an empty list.
				acdgroups = new List<AcdGroup> ();
				if (us.Groups != null) {
					foreach (AcdGroup group in us.Groups) {
						acdgroups.Add (group);
					}
				}

				FilterSort ();
			} else {
				allgroups = true;
				acdgroups = new List<AcdGroup> ();
				// Shows a progress toast (3000 ms) while the worker thread fetches all groups.
				ProgressDialog pgview = MessageBox.ToastProgress (context, true, 3000,"",null,null);
				MThreadPool.QueueUserWorkItem (new Action (() => {
						String decodedresult = ConfClass.GetAllICDGroups ();
						// An empty reply or one starting with "NOK" leaves the list empty.
						// FilterSort still runs, so listeners are told either way.
						if (!decodedresult.Equals ("") && !decodedresult.StartsWith ("NOK")) {
							cybebexheader headerin = StatusDataHandler.CybebexSerialize (decodedresult);
							if (headerin != null && headerin.ArrayOfUserStatus != null && headerin.ArrayOfUserStatus.userstatuses != null && headerin.ArrayOfUserStatus.userstatuses.Count > 0 && headerin.ArrayOfUserStatus.userstatuses [0].response.Equals ("OK")) {
								// Every returned status overwrites acdgroups, so the groups of the
								// last entry are the ones kept.
								foreach (UserStatus otter in headerin.ArrayOfUserStatus.userstatuses) {
									acdgroups = otter.Groups;
								}
							}
							headerin = null;
						}
						FilterSort ();

						// The progress dialog is hidden on the UI thread, after the fetch and
						// FilterSort are done.
						MRunOnUiThread.Run (context, new Action (() => {
							if (pgview != null) {
								pgview.Hide ();

							}
						}), "HuntGroupsAdapter GetAllICDGroups");
					}), "GetAllICDGroups", 50000);
			}

		}

		public override View GetView (int position, View convertView, ViewGroup parent)
		{
			var item = acdgroups.ElementAt(position);
			View row = convertView;
			if (row == null) {
				row = context.LayoutInflater.Inflate (CybebexRes.getResId ("HuntGroupRow", context, CybebexRes.ResourceTypes.layout), null);
				row.LayoutParameters = new AbsListView.LayoutParams (AbsListView.LayoutParams.MatchParent, LayoutHelper.rowheight);
			}

			TextView huntgroup = row.FindViewById <TextView> (CybebexRes.getResId ("huntgrouptext", context, CybebexRes.ResourceTypes.id));
			huntgroup.Text = TeltaLix.MobComm.GetAcdGroupName(item);

			ImageView onlineoffline = row.FindViewById <ImageView> (CybebexRes.getResId ("huntgrouponlineoffline", context, CybebexRes.ResourceTypes.id));

			// Per-user mode shows the logged-in or logged-out image. All-groups mode has no
			// per-user state, so it uses a fixed icon.
			if (!allgroups) {
				String onlineofflinepic = TeltaLix.MobComm.GetGroupLoggedinLoggedOutImage (item.loggedin, 5);
				onlineoffline.SetImageResource (CybebexRes.getResId (onlineofflinepic, context, CybebexRes.ResourceTypes.drawable));
			} else {
				onlineoffline.SetImageResource (CybebexRes.getResId ("konference24", context, CybebexRes.ResourceTypes.drawable));
			}




			ImageView acdgroupinfo = row.FindViewById <ImageView> (CybebexRes.getResId ("acdgroupinfo", context, CybebexRes.ResourceTypes.id));
			acdgroupinfo.SetImageResource (CybebexRes.getResId ("info", context, CybebexRes.ResourceTypes.drawable));
			// The position is stored in the tag so the shared click handler knows which group was
			// tapped.
			acdgroupinfo.Tag = (Java.Lang.Object)position;
			// Removing the handler before adding it keeps a recycled row from collecting several
			// subscriptions and opening the info screen more than once per tap.
			acdgroupinfo.Click -= StartAcdGroupInfo;
			acdgroupinfo.Click += StartAcdGroupInfo;

			return row;
		}

		// EventListener Callback
		private void StartAcdGroupInfo(object sender, EventArgs e) {

			// Reads the row's position back from the tag set in GetView.
			int viewPosition = (int)((ImageView)sender).Tag;


			AcdGroup group = acdgroups.ElementAt (viewPosition);
			if (group != null) {
				Intent intent = new Intent (context, typeof(HuntGroupsInfo));
				intent.PutExtra ("floatingextensionnumber", group.floatingextnumber);
				intent.PutExtra ("groupname", group.AcdGroupName);
				context.StartActivity (intent);
			}
		}

	}
}
