/*
 * Shows the user's voicemail messages in a swipeable, searchable list and lets each one be opened,
 * downloaded or deleted. UpdateItems asks ConfClass for the messages. The reply comes back through
 * the IpEvvorio voicemail event, which is subscribed only between OnResume and OnPause, so the
 * list fills asynchronously. Typing in the search view filters the adapter. Swiping a row open
 * registers SwipeActionClicked as the button callback for that row and keeps
 * ConfClass.mre_UpdateStatusRow reset until the row closes. Tapping a row marks it read and opens
 * PopupView, passing the message through PopupView's static fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Database;
using Android.Net;
using Android.Net.Wifi;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Java.Lang;
using FortySevenDeg.SwipeListView;
using Android.Locations;

using Android.Graphics;
using Android.Telephony;
using Android.Text;
using Android.Util;

using Cybebex;
using static TeltaLix.MobComm;
using GartaTec;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Net.Sockets;




using Android.Telecom;
using Xamarin;
using Android.Content.PM;

namespace AlleDor
{
	[Activity (Label = "IVRVoicemail")]			
	public class IVRVoicemail : Activity,SearchView.IOnQueryTextListener
	{
		private VoiceMailAdapter voicemailadapter;
		EditText editInvisibleFocusHolder;
		/// <summary>
		/// Swipe offset in dp, public and static; OnCreate converts it into the pixel value kept in
		/// leftoffset.
		/// </summary>
		static public int leftoffsetdp=250;
		static public float leftoffset=0; // Automatically calculated in Oncreate
		SwipeListView listViewVoiceMail;
		private SearchView mSearchView;
		LinearLayout searchBar;
		bool firsttime;
		string SearchText=string.Empty;
		/// <summary>
		/// Sender status handed to PopupView on each row click.
		/// </summary>
		static internal TeltaLix.MobComm.UserStatus us;
		/// <summary>
		/// Progress toast shown while the first load is pending; VoicemailMessagesRecieved
		/// dismisses, disposes and clears it.
		/// </summary>
		ProgressDialog pgview;

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			firsttime=true;
			Logging.WriteLogEntry("IVRVoicemail OnCreate");
			LayoutHelper.SetContextTheme(this,"AppThemeDay","AppThemeNight");
			SetContentView(CybebexRes.getResId("VoiceMail",this,CybebexRes.ResourceTypes.layout));

			ActionBar.Title = StringExtensions.translate("genvoicemailmessages");
			ActionBar.Subtitle = "";
			ActionBar.SetIcon(CybebexRes.getResId("rostbrevlada24",this,CybebexRes.ResourceTypes.drawable));

			listViewVoiceMail = (SwipeListView)FindViewById(CybebexRes.getResId("listViewVoiceMail",this,CybebexRes.ResourceTypes.id));
			
			LayoutHelper.SetListViewDivider(this,listViewVoiceMail);
			listViewVoiceMail.LastItemListed+=delegate(object sender,EventArgs e) {
				Logging.WriteLogEntry("LastItemListed");
			};

			listViewVoiceMail.BackViewClicked+=new EventHandler<SwipeListViewClickedEventArgs>(HandleBackViewClicked);

			// Single choice lets HandleFrontViewClicked check one row and CloseAndRemoveSwipe
			// uncheck it again.
			listViewVoiceMail.ChoiceMode=ChoiceMode.Single;
			leftoffset=LayoutHelper.FromDp(this, leftoffsetdp); // convert dp to pixel
			listViewVoiceMail.SetOffsetRight(leftoffset);
			listViewVoiceMail.SetOffsetLeft(0.0f);
			listViewVoiceMail.Clickable=true;
			listViewVoiceMail.Focusable=true;
			listViewVoiceMail.FocusableInTouchMode=true;
			listViewVoiceMail.SetBackgroundColor(LayoutHelper.GetColor(TeltaLix.Colors.FunctionBackGround));

			listViewVoiceMail.ItemOpenStarted+=ItemOpenStarted;
			listViewVoiceMail.ItemCloseStarted+=ItemCloseStarted;
			
			editInvisibleFocusHolder = (EditText) FindViewById( CybebexRes.getResId("editInvisibleFocusHolder",this,CybebexRes.ResourceTypes.id));
			searchBar = (LinearLayout) FindViewById( CybebexRes.getResId("searchBar",this,CybebexRes.ResourceTypes.id));
			// Created with a null second argument; its rows are filled later by UpdateCallLogItems
			// in VoicemailMessagesRecieved.
			voicemailadapter = new VoiceMailAdapter(this, null);
			listViewVoiceMail.Adapter = voicemailadapter;
			Logging.WriteLogEntry("IVRVoicemail set VoicemailMessagesRecieved");

			listViewVoiceMail.FrontViewClicked+=new EventHandler<SwipeListViewClickedEventArgs>(HandleFrontViewClicked);
			listViewVoiceMail.ItemClick+=new EventHandler<AdapterView.ItemClickEventArgs>(OnItemClick);

			mSearchView = new SearchView(this);
			searchBar.AddView(mSearchView,  new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LayoutHelper.FromDp(this,40)));
			mSearchView.SetQueryHint(Cybebex.StringExtensions.translate("gensearch"));

			// Not iconified, so the search field shows expanded in the search bar instead of as an
			// icon.
			mSearchView.SetIconifiedByDefault(false);
			mSearchView.SetOnQueryTextListener(this);
		}

		public void OnItemClick(object sender, AdapterView.ItemClickEventArgs e)
		{
			HandleListClick(e.Position);
		}
		/// <summary>
		/// Only one row may be open: other rows are closed first. The swipe callback is removed and
		/// registered again with this row's position, so SwipeActionClicked acts on it. The reset
		/// of mre_UpdateStatusRow made here is undone by ItemCloseStarted, CloseAndRemoveSwipe and
		/// SetListViewNoitemselected.
		/// </summary>
		private void ItemOpenStarted(object sender,SwipeListViewOpenStartedEventArgs e)
		{
			Logging.WriteLogEntry("ItemOpenStarted");
			listViewVoiceMail.CloseOpenedItems();
			LayoutHelper.RemoveSwipeCallBack(new LayoutHelper.SwipeCallBack(SwipeActionClicked));
			LayoutHelper.SetupSwipeCallBack(new LayoutHelper.SwipeCallBack(SwipeActionClicked),e.Position);
			ConfClass.mre_UpdateStatusRow.Reset();
		}

		private void ItemCloseStarted(object sender,SwipeListViewCloseStartedEventArgs e)
		{
			Logging.WriteLogEntry("Closed");
			LayoutHelper.RemoveSwipeCallBack(new LayoutHelper.SwipeCallBack(SwipeActionClicked));
			ConfClass.mre_UpdateStatusRow.Set();
		}

		// Search related
		public bool OnQueryTextSubmit(string query)
		{
			Logging.WriteLogEntry("Messageoverview OnQueryTextSubmit");
			// Returning false leaves submit handling to the SearchView; filtering already happens
			// on every text change.
			return false;
		}

		/// <summary>
		/// Each keystroke filters the adapter with the whole current query and redraws the list;
		/// returning true marks the change as handled.
		/// </summary>
		public bool OnQueryTextChange(string newText)
		{
			SearchText=newText;
			voicemailadapter.UpdateItems(SearchText);
			refreshadapter();
			return true;
		}


		/// <summary>
		/// Redraws the list on the UI thread; exceptions thrown while posting, or inside the posted
		/// action, are only logged, so the caller continues.
		/// </summary>
		private void refreshadapter()
		{
			try 
			{
				MRunOnUiThread.Run((Activity)this, (Action)(() => {
					try {
						voicemailadapter.NotifyDataSetChanged();
					}
					catch(System.Exception ex)
					{
						Logging.WriteLogEntry(ex,"IVRVoicemail voicemailadapter voicemailadapter.NotifyDataSetChanged()");
					}
				}),"IVRVoicemail refreshadapter voicemailadapter.NotifyDataSetChanged()");
			}
			catch(System.Exception ex)
			{
				Logging.WriteLogEntry(ex,"IVRVoicemail refreshadapter");
			}
		}
		private void SetListViewNoitemselected()
		{
			listViewVoiceMail.ClearChoices();
			// ChildCount covers only the rows currently laid out, so only visible rows get their
			// selected and pressed state cleared.
			for(int i=0;i<listViewVoiceMail.ChildCount;i++)
			{
				listViewVoiceMail.GetChildAt(i).Selected=false;
				listViewVoiceMail.GetChildAt(i).Pressed=false;
				listViewVoiceMail.GetChildAt(i).RefreshDrawableState();
			}

			listViewVoiceMail.RequestLayout();
			listViewVoiceMail.RequestFocus();
			ConfClass.mre_UpdateStatusRow.Set();
		}
		private void BackViewClicked(object sender, SwipeListViewClickedEventArgs e)
		{
			Logging.WriteLogEntry("Backviewclicked");
			listViewVoiceMail.CloseOpenedItems();
		}

		/// <summary>
		/// Ends a swipe: drops the button callback, animates the row shut, unchecks it and sets
		/// mre_UpdateStatusRow again, the same end state ItemCloseStarted leaves.
		/// </summary>
		private void CloseAndRemoveSwipe(int position)
		{
			LayoutHelper.RemoveSwipeCallBack(new LayoutHelper.SwipeCallBack(SwipeActionClicked));
			listViewVoiceMail.CloseAnimate(position);
			listViewVoiceMail.SetItemChecked(position,false);	
			ConfClass.mre_UpdateStatusRow.Set();
		}
		/// <summary>
		/// type is compared against both LayoutHelper.BUTTONS.buttonClose and MessageBox.mtype
		/// values, and every branch closes the row. The message is looked up before the switch, so
		/// position must index voicemailadapter.items.
		/// </summary>
		private void SwipeActionClicked(int type, int position)
		{
			bool success=true;
			string errmsg=string.Empty;
			ActiveVoiceMail vm = voicemailadapter.items[position];
			switch(type) 
			{
			case (int)LayoutHelper.BUTTONS.buttonClose:
				{
					CloseAndRemoveSwipe(position);
					break;
				}

			case (int)MessageBox.mtype.download:
				{
					ConfClass.DownLoadVoiceMail(vm,ref errmsg);
					CloseAndRemoveSwipe(position);
					break;
				}

			case (int)MessageBox.mtype.delete:
				{
					string msg = StringExtensions.translate("deletevoicemail");
					// YesNo returns before the user answers, so the row closes at once; deletion
					// runs only in the yes handler, and the no handler does nothing.
					MessageBox.YesNo(this,AndroidHelpers.mainactivity.LayoutInflater, 
						(sender,arg)=>
						{
							ConfClass.DeleteVoiceMail(vm,ref errmsg, true);
						},
						(sender,arg)=>
						{ 
						},
						msg,"rostbrevlada24");
					CloseAndRemoveSwipe(position);
					break;
				}
			default :
				{
					CloseAndRemoveSwipe(position); 
					errmsg="Unknonw swipeaction";
					success=false;
					break;
				}
			}

			// Only the unknown-type branch clears success; its message is shown on the UI thread.
			if(!success)
			{
				MRunOnUiThread.Run((Activity)this, (Action)(() => {
					MessageBox.Show( this, errmsg );
				}),"MessageOverviewAdapter SwipeActionClicked");
			}
			listViewVoiceMail.RefreshDrawableState();
		}

		private void HandleFrontViewClicked(object sender,SwipeListViewClickedEventArgs e)
		{
			// Checks the row first so it shows as selected, then handles it like a plain item
			// click.
			listViewVoiceMail.SetItemChecked(e.Position, true);
			HandleListClick(e.Position);
		}
		private void HandleBackViewClicked(object sender,SwipeListViewClickedEventArgs e)
		{
			Logging.WriteLogEntry("HandleBackViewClicked");
			Logging.WriteLogEntry("Backviewclicked");
			listViewVoiceMail.CloseOpenedItems();
			// With input type Null, the hidden edit field can take focus without text entry,
			// pulling focus off the list once the swipe closes.
			editInvisibleFocusHolder.InputType = Android.Text.InputTypes.Null;
			editInvisibleFocusHolder.RequestFocus();
		}


		private void HandleDismissed(object sender, SwipeListViewDismissedEventArgs e)
		{
			foreach (int position in e.ReverseSortedPositions)
			{
				voicemailadapter.RemoveView(position);
			}
		}

		protected override void OnResume()
		{
			// Subscribing before UpdateItems means the reply to that request finds this handler.
			IpEvvorio.onVoiceMailMessagesReceived+=VoicemailMessagesRecieved;
			UpdateItems();
			editInvisibleFocusHolder.RequestFocus();
			base.OnResume();
		}

		public void UpdateItems()
		{
			string errmsg = "";
			if(ConfClass.ctisip)
			{
				// The progress toast appears only while the list is empty, e.g. on first open;
				// later refreshes update silently. When ConfClass.ctisip is false, no request is
				// made and the list keeps its current rows.
				if(voicemailadapter.Count==0)
				{
					pgview = MessageBox.ToastProgress(this,true,2000,"",null,null);
				}
				ConfClass.GetVoicemailMessages(ref errmsg);
			}
		}

		protected override void OnPause()
		{
			// Unsubscribing stops the static event from updating this activity while it is not in
			// front.
			IpEvvorio.onVoiceMailMessagesReceived-=VoicemailMessagesRecieved;
			base.OnPause();
		}

		private void VoicemailMessagesRecieved(List<ActiveVoiceMail> voicemailitems)
		{
			Logging.WriteLogEntry("IVRVoicemail VoicemailMessagesRecieved");
			// Adapter changes and dismissal of the dialog run on the UI thread. Clearing pgview
			// lets a later load with an empty list create a new progress toast.
			MRunOnUiThread.Run((Activity)this, (Action)(() => {	
				voicemailadapter.UpdateCallLogItems(voicemailitems);
				voicemailadapter.NotifyDataSetChanged();
				if(pgview!=null)
				{
					pgview.Dismiss();
					pgview.Dispose();
					pgview=null;
				}
			}),"IVRVoicemail VoicemailMessagesRecieved");
		}

		/// <summary>
		/// Unread messages are marked read through ConfClass before opening. PopupView takes its
		/// input from static fields, so the row, the sender status and the attachment built from
		/// the message must be set before StartActivity.
		/// </summary>
		private void HandleListClick(int position)
		{
			ActiveVoiceMail vm=voicemailadapter.items.ElementAt<ActiveVoiceMail>(position);
			string errmsg=string.Empty;
			if(!vm.Read)
			{
				ConfClass.SetVoicemailMessageRead(ref errmsg,vm.id,true, true);
			}
			Intent intent = new Intent(this, typeof(PopupView));
			PopupView.row=position;
			PopupView.userstatussender = us;
			PopupView.mess = ConfClass.CreateVoiceMailAttachMent(vm);
			this.StartActivity(intent); 
		}
	}
}
