/*
 * Shows the members of one hunt or ACD group in a list. The activity reads the floating extension
 * number and the group name from its intent and subscribes to the group-info event. It then shows
 * a progress toast and asks ConfClass for the group's status. When the info arrives, the handler
 * switches to the UI thread, closes the progress view, and either shows the stored error text or
 * builds a new adapter from the data and attaches it to the list. The adapter copies the group's
 * extension members into its own list and draws each one as a row with name, picture and
 * logged-in/out image, and OnDestroy removes the subscription and stops monitoring.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Content.Res;
using Android.Graphics;
using TeltaLix;
using Cybebex;
using UserStatus = TeltaLix.MobComm.UserStatus;
using AcdGroupInfo = TeltaLix.MobComm.AcdGroupInfo;

namespace AlleDor
{
	#region HuntGroupsInfoAdapter
	
	
	/// <summary>
	/// Holds a snapshot of the group's extension members taken in the constructor; later changes to
	/// the group info show up only if UpdateHuntGroupInfoItems is called again.
	/// </summary>
	public class HuntGroupsInfoAdapter : BaseAdapter<UserStatus>, ICybebexDataSoource
	{
		private AcdGroupInfo acdgrpinfo;
		/// <summary>
		/// Initialised here, so Count's null check only matters if the field is reassigned.
		/// </summary>
		List<UserStatus> users = new List<UserStatus>();
		Activity context;

		public void OnResume()
		{
		}
		public void OnPause()
		{
		}
		public HuntGroupsInfoAdapter(Activity context, AcdGroupInfo _acdgrpinfo)
		{
			this.context = context;
			this.acdgrpinfo = _acdgrpinfo;
			UpdateHuntGroupInfoItems();
		}

		/// <summary>
		/// Row ids are plain positions, so an id names whatever member currently sits at that
		/// index.
		/// </summary>
		public override long GetItemId(int position)
		{
			return position;
		}

		public override UserStatus this[int position]
		{
			get { return users[position]; }
		}

		public override int Count
		{
			get
			{
				if (users == null)
					return 0;
				return users.Count();
			}
		}

		/// <summary>
		/// Clears the list and refills it from acdgrpinfo.extensionmembers in their order. A null
		/// member collection leaves the list empty instead of throwing, but acdgrpinfo itself is
		/// dereferenced unchecked and must not be null.
		/// </summary>
		public void UpdateHuntGroupInfoItems()
		{
			if (users.Count > 0)
				users.Clear();
			if (acdgrpinfo.extensionmembers != null)
			{
				foreach (UserStatus us in acdgrpinfo.extensionmembers)
				{
					users.Add(us);
				}
			}
		}

		/// <summary>
		/// Inflates HuntGroupRow and sets the fixed LayoutHelper.rowheight only when no convertView
		/// is handed back. The text and both images are rewritten on every call, so a recycled row
		/// never keeps an earlier member's data.
		/// </summary>
		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			var item = users.ElementAt(position);
			View view = convertView;
			if (view == null)
			{
				view = context.LayoutInflater.Inflate(CybebexRes.getResId("HuntGroupRow", context, CybebexRes.ResourceTypes.layout), null);
				view.LayoutParameters = new AbsListView.LayoutParams(
                    ViewGroup.LayoutParams.FillParent, LayoutHelper.rowheight);
			}

			var textview = view.FindViewById<TextView>(CybebexRes.getResId("huntgrouptext", context, CybebexRes.ResourceTypes.id));
			textview.Text = item.Name;


			ImageView imgv = view.FindViewById<ImageView>(CybebexRes.getResId("huntgrouponlineoffline", context, CybebexRes.ResourceTypes.id));
			// Members without a phonebook picture get the generic user drawable; the others get an
			// image built by AndroidHelpers.GetUserStatusPic.
			if (item.phonebookpic == null)
			{
				imgv.SetImageResource(CybebexRes.getResId("user", context, CybebexRes.ResourceTypes.drawable));
			}
			else
			{
				imgv.SetImageBitmap(AndroidHelpers.GetUserStatusPic(context, item, 0, 0, false, false, false));
			}

			ImageView imgv2 = view.FindViewById<ImageView>(CybebexRes.getResId("acdgroupinfo", context, CybebexRes.ResourceTypes.id));

			// groupsspecific counts as set only when it equals the string "1": "1" gives true,
			// while "0", any other text or null gives false.
			bool groupspec = false;
			if (item.groupsspecific != null && item.groupsspecific.Equals("1"))
				groupspec = true;
			// The info drawable is set first and then replaced by the resource named by
			// GetGroupLoggedinLoggedOutImage, so the second image is the one that stays on the
			// row.
			imgv2.SetImageResource(CybebexRes.getResId("info", context, CybebexRes.ResourceTypes.drawable));
			string state = TeltaLix.MobComm.GetGroupLoggedinLoggedOutImage(groupspec, 5);
			imgv2.SetImageResource(CybebexRes.getResId(state, context, CybebexRes.ResourceTypes.drawable));
			return view;
		}
		#endregion
	}



	[Activity(Label = "HuntGroupsInfo")]
	public class HuntGroupsInfo : Activity
	{
		/// <summary>
		/// Filled by reference by the ConfClass calls and shown to the user when the group info
		/// comes back null.
		/// </summary>
		string errmsg = String.Empty;
		HuntGroupsInfoAdapter huntgroupsadapter;
		private ListView listviewHuntGroups;
		public String floatingextensionnumber;
		public String groupname;
		public bool mystatus;
		/// <summary>
		/// Shared by LoadDataX and the result handlers; whichever path closes it also sets it to
		/// null, so the others skip hiding it again.
		/// </summary>
		private ProgressDialog pgview = null;

		protected override void OnCreate(Bundle bundle)
		{
			Logging.WriteLogEntry("HuntGroupsInfo base.OnCreate", 0, true);
			base.OnCreate(bundle);
			Logging.WriteLogEntry("HuntGroupsInfo SetContextTheme", 0, true);
			LayoutHelper.SetContextTheme(this, "AppThemeDay", "AppThemeNight");
			Logging.WriteLogEntry("HuntGroupsInfo SetContentView", 0, true);
			SetContentView(CybebexRes.getResId("HuntGroups", this, CybebexRes.ResourceTypes.layout));
			this.ActionBar.SetIcon(CybebexRes.getResId("konference24", this, CybebexRes.ResourceTypes.drawable));
			listviewHuntGroups = FindViewById<ListView>(CybebexRes.getResId("listHuntGroups", this, CybebexRes.ResourceTypes.id));
			LayoutHelper.SetListViewDivider(this, listviewHuntGroups);
			// Missing extras become empty strings, so the ConfClass calls receive an empty string
			// rather than null for the extension number.
			floatingextensionnumber = Intent.GetStringExtra("floatingextensionnumber") ?? "";
			groupname = Intent.GetStringExtra("groupname") ?? "";
			ActionBar.Title = groupname;
			ActionBar.Subtitle = "Loading data...";
			Logging.WriteLogEntry("HuntGroupsInfo LoadData", 0, true);
			// Clicks do nothing until an adapter with at least one row exists. Hunt and ACD group
			// entries open the colleague popup, and every other user type shows its phone numbers.
			listviewHuntGroups.ItemClick += delegate(object sender, Android.Widget.AdapterView.ItemClickEventArgs e) 
			{
                if (huntgroupsadapter != null && huntgroupsadapter.Count > 0)
                {
                    UserStatus us = huntgroupsadapter[e.Position];
                    if (us.UserType == (int)UserStatus.UseTypes.huntgroup||
						us.UserType == (int)UserStatus.UseTypes.acdgroup )
                    {
                        ColleguePopup.ShowColleguePopup(this, us, false, false);
                    }
                    else
                    {
                        ColleguePopup.ShowPhoneNumbers(this, us);
                    }
                }
            };
			// Subscribed before LoadDataX starts the request, so a result that arrives quickly
			// still reaches AcdInfoReceived.
			IpEvvorio.onIcdGroupItemsReceived += AcdInfoReceived;
			LoadDataX();
		}

		#region Test
		/// <summary>
		/// Fetches the group info on a new thread with the blocking ConfClass.GetAcdGroupInfo, then
		/// builds the adapter on the UI thread. Its own progress dialog is hidden at the end
		/// whether the load worked or threw.
		/// </summary>
		public void LoadData2()
		{
			ProgressDialog progressDialog = ProgressDialog.Show(this, "Please wait...", "Loading Huntgroups info", true);
			new System.Threading.Thread(new System.Threading.ThreadStart(delegate()
			 {
				 try
				 {
					 Logging.WriteLogEntry("HuntGroupsInfo in ThreadPool", 0, true);
					 AcdGroupInfo acdgrpinfo = ConfClass.GetAcdGroupInfo(floatingextensionnumber, ref errmsg);
					 // Views may only be touched on the UI thread, so the result is handed back
					 // through RunOnUiThread.
					 RunOnUiThread(() =>
					 {
						 try
						 {
							 Logging.WriteLogEntry("HuntGroupsInfo RunOnUiThread", 0, true);
							 if (pgview != null)
							 {
								 pgview.Hide();
								 pgview = null;
							 }
							 if (acdgrpinfo == null)
							 {
								 MessageBox.Show(this, errmsg);
							 }
							 else
							 {
								 ActionBar.Title = acdgrpinfo.AcdGroupName;
								 ActionBar.Subtitle = acdgrpinfo.floatingextnumber;
								 huntgroupsadapter = new HuntGroupsInfoAdapter(this, acdgrpinfo);
                                 listviewHuntGroups.Adapter = huntgroupsadapter;
								 listviewHuntGroups.ItemsCanFocus = false;
							 }
						 }
						 catch (Exception ex1)
						 {
							 Logging.WriteLogEntry(ex1, "HuntGroupsInfo in RunOnUiThread", 0, true);
							 MessageBox.Show(this, ex1.Message);
						 }
						 Logging.WriteLogEntry("HuntGroupsInfo in RunOnUiThread", 0, true);
					 });
					 Logging.WriteLogEntry("HuntGroupsInfo end ThreadPool", 0, true);
				 }
				 catch (Exception ex)
				 {
					 Logging.WriteLogEntry(ex, "HuntGroupsInfo  end ThreadPool", 0, true);
					 RunOnUiThread(() =>
					 {
						 MessageBox.Show(this, ex.Message);
					 });
				 }
				 // Posted after both the success path and the catch path, so the dialog closes in
				 // either case.
				 RunOnUiThread(() =>
				 {
					 progressDialog.Hide();
				 });
			 })).Start();
		}
		#endregion Test

		#region New LoadData
		/// <summary>
		/// Shows a progress toast whose delegate hides and clears pgview when it is invoked, then
		/// asks ConfClass for the group status. The data comes back later through AcdInfoReceived,
		/// not through this call's return value.
		/// </summary>
		public void LoadDataX()
		{
			pgview = MessageBox.ToastProgress(this, true, 2000, "", delegate(object sender, EventArgs e)
			{
				if (pgview != null)
				{
					pgview.Hide();
					pgview = null;
				}
			}, null);
			bool dret = ConfClass.GetAcdGroupInfoStatusThread(floatingextensionnumber, ref errmsg);
		}
		/// <summary>
		/// Handler for onIcdGroupItemsReceived. All view work is posted with RunOnUiThread, so the
		/// handler works no matter which thread raises the event. A null payload shows errmsg;
		/// otherwise the action bar takes the group's name and number, and a fresh adapter replaces
		/// the old one.
		/// </summary>
		public void AcdInfoReceived(AcdGroupInfo acdgrpinfo) 
		{
			Logging.WriteLogEntry("AcdInfoReceived", 0, true);
			RunOnUiThread(() =>
			 {
				 try
				 {
					 Logging.WriteLogEntry("AcdInfoReceived RunOnUiThread", 0, true);
					 if (pgview != null)
					 {
						 pgview.Hide();
						 pgview = null;
					 }
					 if (acdgrpinfo == null)
					 {
						 MessageBox.Show(this, errmsg);
					 }
					 else
					 {
						 ActionBar.Title = acdgrpinfo.AcdGroupName;
						 ActionBar.Subtitle = acdgrpinfo.floatingextnumber;
						 huntgroupsadapter = new HuntGroupsInfoAdapter(this, acdgrpinfo);
                         listviewHuntGroups.Adapter = huntgroupsadapter;
						 listviewHuntGroups.ItemsCanFocus = false;
					 }

				 }
				 catch (Exception ex1)
				 {
					 Logging.WriteLogEntry(ex1, "AcdInfoReceived in RunOnUiThread", 0, true);
					 MessageBox.Show(this, ex1.Message);
				 }
				 Logging.WriteLogEntry("AcdInfoReceived in RunOnUiThread", 0, true);
			 });
			Logging.WriteLogEntry("AcdInfoReceived end", 0, true);
		}
		/// <summary>
		/// Runs the same load-and-display steps as LoadData2, but on the caller's own thread, so
		/// ConfClass.GetAcdGroupInfo blocks whichever thread calls it.
		/// </summary>
		public void LoadDataDelegate() 
		{

			try
			{
				#region test
				Logging.WriteLogEntry("HuntGroupsInfo in ThreadPool", 0, true);
				AcdGroupInfo acdgrpinfo = ConfClass.GetAcdGroupInfo(floatingextensionnumber, ref errmsg);
				RunOnUiThread(() =>
				 {
					 try
					 {
						 Logging.WriteLogEntry("HuntGroupsInfo RunOnUiThread", 0, true);
						 if (pgview != null)
						 {
							 pgview.Hide();
							 pgview = null;
						 }
						 if (acdgrpinfo == null)
						 {
							 MessageBox.Show(this, errmsg);
						 }
						 else
						 {
							 ActionBar.Title = acdgrpinfo.AcdGroupName;
							 ActionBar.Subtitle = acdgrpinfo.floatingextnumber;
							 huntgroupsadapter = new HuntGroupsInfoAdapter(this, acdgrpinfo);
                             listviewHuntGroups.Adapter = huntgroupsadapter;
							 listviewHuntGroups.ItemsCanFocus = false;
						 }
					 }
					 catch (Exception ex1)
					 {
						 Logging.WriteLogEntry(ex1, "HuntGroupsInfo in RunOnUiThread", 0, true);
						 MessageBox.Show(this, ex1.Message);
					 }
					 Logging.WriteLogEntry("HuntGroupsInfo in RunOnUiThread", 0, true);
				 });
				Logging.WriteLogEntry("HuntGroupsInfo end ThreadPool", 0, true);

				#endregion test


			}
			catch (Exception ex)
			{
				Logging.WriteLogEntry(ex, "HuntGroupsInfo  end ThreadPool", 0, true);
				RunOnUiThread(() =>
				{
					MessageBox.Show(this, ex.Message);
				});
			}

		}

		#endregion New Loaddata

		protected override void OnPause()
		{
			base.OnPause();
		}

		/// <summary>
		/// The event is static, so unsubscribing here stops it from calling into this activity
		/// after it is destroyed and from keeping the activity referenced; the ConfClass monitoring
		/// is stopped too.
		/// </summary>
		protected override void OnDestroy()
		{
			IpEvvorio.onIcdGroupItemsReceived -= AcdInfoReceived;
			ConfClass.StopMonitoringSearch();
			base.OnDestroy();
		}

		/// <summary>
		/// Reapplies the day/night theme and the action bar background each time the activity comes
		/// back to the foreground.
		/// </summary>
		protected override void OnResume()
		{
			Logging.WriteLogEntry("HuntGroupsInfo OnResume", 0, true);
			base.OnResume();
			LayoutHelper.SetContextTheme(this, "AppThemeDay", "AppThemeNight");
			if (ActionBar != null)
			{
				ActionBar.SetBackgroundDrawable(LayoutHelper.viewbackgrounddrawable);
			}
			Logging.WriteLogEntry("HuntGroupsInfo OnResume end", 0, true);
		}
	}
}
