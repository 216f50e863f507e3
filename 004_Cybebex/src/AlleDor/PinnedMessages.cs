/*
 * Lists the user's pinned messages, with a search field that narrows the list as the user types. A
 * PinnedMessagesAdapter holds the items, and its refresh callback is wired to
 * NotifyDataSetChanged. While the screen is in the foreground, new-message and message-indication
 * events reload the items with the current search text. Tapping a row opens PopupView, and the
 * chosen message is handed over through PopupView's static fields.
 */
using System;

using Android.Content;
using Android.Views;
using Android.Widget;



using static TeltaLix.MobComm;

using Android.OS;

using Newtonsoft.Json;
using Android.Gms.Maps;
using Android.Media;
using Java.IO;

using Android.Runtime;

using Cybebex;
using GartaTec;

using Android.Gms.Common;

using Android.App;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Content.PM;
using Java.Net;

namespace AlleDor
{
    [Activity(Label = "PinnedMessages")]
	public class PinnedMessages : Activity, SearchView.IOnQueryTextListener
	{
		private ListView listView;

		public static int menulevel =0;
		public static int menuindex =0;
		/// <summary>
		/// Set in OnCreate and kept in static fields, so other code can reach the latest instance
		/// of this screen.
		/// </summary>
		public static Context context;
		public static PinnedMessages Instance;

		public String SearchText = string.Empty;

		public PinnedMessagesAdapter messoverviewadapter;


		private SearchView mSearchView;
		private LinearLayout searchBar;

		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);

			LayoutHelper.SetContextTheme (this);

			SetContentView (CybebexRes.getResId ("PinnedMessages", this, CybebexRes.ResourceTypes.layout));

			Instance = this;
			context = (Context) this;


			listView = FindViewById<ListView> (CybebexRes.getResId ("mlistview", context, CybebexRes.ResourceTypes.id));
			LayoutHelper.SetListViewDivider (this, listView);


			messoverviewadapter = new PinnedMessagesAdapter (context);
			// The adapter signals that its items changed, and the list view is redrawn here.
			messoverviewadapter.refreshadaptercallback += delegate {
				messoverviewadapter.NotifyDataSetChanged ();
			};


			listView.Adapter = messoverviewadapter;

			listView.ItemClick += OnListItemDownloadDemoClick;

			if (ActionBar != null) {
				ActionBar.Title = "mypinnedmessages".translate();
				ActionBar.Subtitle = string.Empty;
				ActionBar.SetIcon (CybebexRes.getResId ("pin", context, CybebexRes.ResourceTypes.drawable));


			}


			searchBar = FindViewById<LinearLayout> (CybebexRes.getResId("searchBar", context, CybebexRes.ResourceTypes.id));

			// The search view is built in code and placed in the searchBar layout, 40 dp high,
			// always expanded.
			mSearchView = new SearchView (context);
				searchBar.AddView (mSearchView, new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, LayoutHelper.FromDp(context,40)));
				mSearchView.SetQueryHint ("gensearch".translate ());
				mSearchView.SetBackgroundDrawable (null);
				mSearchView.SetIconifiedByDefault (false);
				mSearchView.SetOnQueryTextListener (this);
		}

		private void MessageIndicationReceived(UserStatus userstatus, int index){
			if (messoverviewadapter != null) {
				messoverviewadapter.UpdateItems (SearchText);
			}
		}

		private void MessageReceived(Boolean earlier){
			if (messoverviewadapter != null) {
				messoverviewadapter.UpdateItems (SearchText);
			}
		}



		/// <summary>
		/// Returning false leaves submit handling to the SearchView. Filtering already happens in
		/// OnQueryTextChange.
		/// </summary>
		public bool OnQueryTextSubmit(string query)
		{
			Logging.WriteLogEntry ("PinnedMessages OnQueryTextSubmit", (int)Logging.LogType.EVENT, true);
			return false;
		}

		/// <summary>
		/// Reloads on every keystroke. Returning true marks the change as handled.
		/// </summary>
		public bool OnQueryTextChange(string newText)
		{
			SearchText = newText;
			messoverviewadapter.UpdateItems (SearchText);
			return true;
		}

		protected override void OnResume ()
		{
			base.OnResume ();

			LayoutHelper.SetContextTheme (this);

			if (ActionBar != null) {
				ActionBar.SetBackgroundDrawable ((Drawable)LayoutHelper.viewbackgrounddrawable);
			}

			// Reloads on every return to the screen, so pins changed elsewhere are shown.
			if (messoverviewadapter != null) {
				messoverviewadapter.UpdateItems (SearchText);
			}

			// Subscribed here and removed in OnPause, so updates reach only a visible screen. A
			// new delegate with the same target and method removes the matching subscription.
			StatusDataHandler.onMessageIndicationReceived += new StatusDataHandler.MessageIndicationReceived(MessageIndicationReceived);
			IpEvvorio.onMessageReceived += new IpEvvorio.MessageCallBack (MessageReceived);


			listView.RequestFocus ();

		}

		protected override void OnPause ()
		{
			base.OnPause ();
			StatusDataHandler.onMessageIndicationReceived -= new StatusDataHandler.MessageIndicationReceived(MessageIndicationReceived);
			IpEvvorio.onMessageReceived -= new IpEvvorio.MessageCallBack (MessageReceived);
		}


		protected void OnListItemDownloadDemoClick(object sender, AdapterView.ItemClickEventArgs e) {
			var nextActivity = new Intent(this, (typeof(PopupView)));

			TeltaLix.MobComm.Message message = messoverviewadapter.items [e.Position];

			// PopupView reads these static fields after it starts, so they must be set before
			// StartActivity.
			PopupView.row = e.Position;
			// The sender's status is left null when no colleague status list is loaded yet.
			PopupView.userstatussender = StatusDataHandler.colleguesstatus != null ? StatusDataHandler.colleguesstatus.GetStatusByUserid (message.chuseridfrom) : null;

			PopupView.mess = message;

			StartActivity(nextActivity);

		}

	}
}
