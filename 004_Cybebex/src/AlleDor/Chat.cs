/*
 * Runs a chat screen for either a one-to-one conversation (the static us) or a message group (us
 * null, identified by the static chatgroup). A spinner lists the groups and colleagues, and
 * picking an entry switches the conversation. SetCurrentChatSession builds a fresh ChatAdapter for
 * the chosen conversation, loads its messages through ConfClass.LoadMessages and selects the
 * matching spinner entry. Background notifications from ConfClass, ChatAdapter and
 * StatusDataHandler come back through RefreshChatAdapter and MessageIndicationReceived, which
 * marshal to the UI thread. Contact picker results reach AddPeople or UpdateMessageGroup through
 * OnActivityResult, and both leave the screen on a group conversation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Media;
using Android.Net;
using Android.Net.Wifi;
using Android.OS;
using Android.Support.V4.Widget;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Android.Telephony;
using Android.Telecom;
using Android.Provider;

using Cybebex;
using TeltaLix;
using static TeltaLix.MobComm;
using GartaTec;
using System.Diagnostics;
using Activity = Android.App.Activity;
using PullToRefresharp.Android.Views;
using PullToRefresharp.Android.Widget;
using Android.Graphics.Drawables;
using Android.Graphics;
using Message = TeltaLix.MobComm.Message;

namespace AlleDor
{
    [Activity(Theme = "@style/AppThemeDay", Label = "Chat")]			
    public class Chat : Activity 
    {
        private Android.Widget.ListView listView;
		private IPullToRefresharpView ptr_listView;

	    private EditText editTextChat;
	    private ImageButton buttonsend;
		/// <summary>
		/// Set to true before the spinner is wired so that the first ItemSelected event after it is
		/// swallowed: the handler only clears the flag and leaves the conversation unchanged.
		/// </summary>
		public static bool firstselect=true;
		/// <summary>
		/// List position used to scroll when the activity resumes. OnCreate sets it to the last
		/// spinner index, which is -1 for an empty list, and ItemClicked sets it to the clicked
		/// message's position.
		/// </summary>
		public static int currentindex=0;

		private ImageButton buttonattachment;

		private ImageButton groups;
		private ImageButton addpeople;
		private Spinner currentchatname;

		private ChatAdapter chatadapter;
		private EditText editInvisibleFocusHolder;
		private ProgressBar _progressbar;
		private ChatItemAdapter chatGroupAdapter;
		private List<ChatItem> chatgroupsarray;
		/// <summary>
		/// Group id of the open conversation, meaningful only while us is null. A one-to-one chat
		/// resets it to 0.
		/// </summary>
		public static int chatgroup=0;
		/// <summary>
		/// Counts subscriptions of RefreshChatAdapter to chatadapter.refreshadaptercallback. The
		/// checks against 1 before adding and against 0 before removing keep it at 0 or 1, so the
		/// handler is never attached twice.
		/// </summary>
		public int chatadapterrefreshcount=0;
		/// <summary>
		/// Lets the first OnResume skip a refresh, because OnCreate has just loaded the messages.
		/// </summary>
		private bool started=false;

		public static UserStatus _us;
		public static List<UserStatus> groupusers;
		/// <summary>
		/// Setting a user copies its MainUserId into ConfClass.currentchatuserid. Setting null
		/// leaves the previous id in place; OnStop is where it gets cleared.
		/// </summary>
		public static UserStatus us
		{
			get { return _us; }
			set 
			{ 
				_us = value; 
				if (_us!= null)
				{
					ConfClass.currentchatuserid = _us.MainUserId;
				}
			}
		}

		public Context context;
        protected override void OnCreate (Bundle bundle)
		{
            base.OnCreate (bundle);

			RequestedOrientation = ScreenOrientation.SensorPortrait;   
			LayoutHelper.SetContextTheme(this,"AppThemeDay","AppThemeNight");
			SetContentView (CybebexRes.getResId("Chat", this, CybebexRes.ResourceTypes.layout));

			this.context = this;

            this.listView = FindViewById<PullToRefresharp.Android.Widget.ListView>(CybebexRes.getResId("listViewChat", this, CybebexRes.ResourceTypes.id));
			this.listView.ChoiceMode = ChoiceMode.Single;
			
			// Pull-to-refresh is wired only when the inflated list supports it. A pull waits 2000
			// ms, requests ConfClass.HistoryMessages older messages, then closes the refresh
			// indicator.
			if (listView is IPullToRefresharpView)
			{
				ptr_listView = (IPullToRefresharpView)listView;
			
				ptr_listView.RefreshActivated += (sender, e) => 
				{
					
					listView.PostDelayed (() => {
						LoadMessages (ConfClass.HistoryMessages);
						ptr_listView.OnRefreshCompleted ();
					}, 2000);
				};
			}

			Setlogo (false);
			editTextChat = FindViewById<EditText>(CybebexRes.getResId("editTextChat", this, CybebexRes.ResourceTypes.id));
			editInvisibleFocusHolder = FindViewById<EditText>(CybebexRes.getResId("editInvisibleFocusHolder", this, CybebexRes.ResourceTypes.id));
			buttonattachment = FindViewById<ImageButton>(CybebexRes.getResId("buttonattachment", this, CybebexRes.ResourceTypes.id));
			buttonattachment.SetImageResource(CybebexRes.getResId("attachmentclip", this, CybebexRes.ResourceTypes.drawable));
			addpeople = FindViewById<ImageButton>(CybebexRes.getResId("addpeople", this, CybebexRes.ResourceTypes.id));
			addpeople.SetImageResource(CybebexRes.getResId("contacts", this, CybebexRes.ResourceTypes.drawable));
			groups = FindViewById<ImageButton>(CybebexRes.getResId("groups", this, CybebexRes.ResourceTypes.id));
			groups.SetImageResource(CybebexRes.getResId("konference24", this, CybebexRes.ResourceTypes.drawable));
			// The button is hidden, but its click handler below is still attached.
			addpeople.Visibility=Android.Views.ViewStates.Gone;
			
			addpeople.Click += delegate
			{
				
				var intent = new Intent(this, typeof(ContactPicker));
				// The picker title names the peer in a one-to-one chat, or falls back to the
				// numeric group id.
				if (us != null)
				ContactPicker.title = "genaddchatcontact".translate() + " " + us.Name;
				else
				ContactPicker.title = "genaddchatcontact".translate() + " " + chatgroup;
				ContactPicker.subtitle = "genaddcontactschat".translate();
				ContactPicker.iconresid = CybebexRes.getResId ("konference24", this, CybebexRes.ResourceTypes.drawable);
				ContactPicker.multipleselection = true;
				ContactPicker.ContactFilterType = 2; // Not connected contacts
				StartActivityForResult(intent, LayoutHelper.GUIRequestCodes.ContactPicker);
			};
			
			// Opens the picker limited to members of the current group, with the group id passed
			// as a string extra. The result returns as EditMessageGroup and goes to
			// UpdateMessageGroup.
			groups.Click += delegate
			{
				
				var intent = new Intent(this, typeof(ContactPicker));
				ContactPicker.multipleselection = true;
				ContactPicker.ContactFilterType = ContactPickerFilters.MESSAGEGROUPEDIT; //part of chatgroup
				intent.PutExtra("groupid", chatgroup.ToString());
				StartActivityForResult(intent, LayoutHelper.GUIRequestCodes.EditMessageGroup);
			};



			this.listView.ItemClick+= ItemClicked;

			currentchatname = FindViewById<Spinner>(CybebexRes.getResId("currentchatname", this, CybebexRes.ResourceTypes.id));
			buttonattachment.Click+=delegate 
			{
				View popupView = LayoutInflater.From(this).Inflate(CybebexRes.getResId("attachmentpopup", this, CybebexRes.ResourceTypes.layout),null);
				AttachmentHelper.ShowAttachmentPopup(this, ref popupView, us, false);
			};
			buttonsend = FindViewById<ImageButton>(CybebexRes.getResId("buttonsend", this, CybebexRes.ResourceTypes.id));
			
			buttonsend.SetImageResource(CybebexRes.getResId("send_right", this, CybebexRes.ResourceTypes.drawable));
			buttonsend.Click+=delegate 
			{
				// Nothing is sent for blank text or when ConfClass.ctmess is null.
				if (!editTextChat.Text.Trim().Equals("") && (ConfClass.ctmess != null))
				{
					string errmsg=string.Empty;
					string chtxt=editTextChat.Text;
					// A group chat (us null) has no user: the message goes to chatgroup.
					string userid=(us!=null)?us.userid:"", mainuserid=(us!=null)?us.MainUserId:"";
					// The message is stored locally first, so the box is cleared and the list
					// refreshed with index -1 (scroll to the end) before the network send. If the
					// send then fails, only an error box is shown.
					Message sentmessage = ConfClass.AddSentMessage(editTextChat.Text.Trim(), userid, mainuserid, ref errmsg, (us!=null)?0:chatgroup);
					if (sentmessage != null)
					{
						editTextChat.Text = string.Empty;
						int index=-1;
						RefreshChatAdapter(index);

						if(!ConfClass.SendMessage(chtxt, userid, chatgroup, sentmessage, ref errmsg))
						{
							RunOnUiThread(()=>
							{
								MessageBox.Show(this,errmsg);
							});
						}
					}
				}
				
			};
			
			
			// Spinner entries are the user's message groups first, then every colleague of type
			// CYBEBEX. Non-CYBEBEX colleagues never appear.
			if ((ConfClass.messagegroups!=null)&&(ConfClass.messagegroups.Count>0))
				chatgroupsarray = ConfClass.GetMyChatGroups();
			else
				chatgroupsarray=new List<ChatItem>();
			
            if (StatusDataHandler.colleguesstatus != null && StatusDataHandler.colleguesstatus.Count > 0)
            {
                // Enumerates a ToList snapshot taken under the collection's SyncRoot, so changes
                // from other threads cannot break the loop.
                lock(StatusDataHandler.colleguesstatus.SyncRoot)
                {
                foreach (UserStatus us in StatusDataHandler.colleguesstatus.ToList())
                {
                    if (us.UserType == CybebexUserTypes.CYBEBEX)
                    {
                        chatgroupsarray.Add(new ChatItem(us.Name, 0, us));
                    }
                 }
                }
            }

			chatGroupAdapter = new ChatItemAdapter (this, chatgroupsarray);
			currentindex=chatgroupsarray.Count-1;
			currentchatname.Adapter = chatGroupAdapter;
			firstselect=true;
			currentchatname.Clickable=true;
			
			currentchatname.ItemSelected +=delegate(object sender, Android.Widget.AdapterView.ItemSelectedEventArgs e) 
			{
				if ((!firstselect)&&(chatgroupsarray!=null)&&(chatgroupsarray.Count>e.Position))
				{
					ChatItem ci=chatgroupsarray[e.Position];
					if (ci.us != null)
					{
						us=ci.us;
						chatgroup=0;
					}
					else
					{
						us=null;
						chatgroup=ci.groupid;
					}
					SetCurrentChatSession();
				}
				else
					firstselect=false;
			};
			firstselect=true;
			
			// Creates chatadapter, which the subscription check just below depends on being
			// non-null.
			SetCurrentChatSession();

			// These two ConfClass subscriptions live until OnDestroy, so they keep firing while
			// the activity is stopped.
			ConfClass.refreshadaptercallback += new ConfClass.RefreshAdapter(refreshChatAdapter);
			ConfClass.sendmessagecallback += new ConfClass.SendMessageCallBack(SendMessageCallBack);
			if ((chatadapter!=null)&&(this.chatadapterrefreshcount<1))
			{
				chatadapter.refreshadaptercallback += new ChatAdapter.RefreshAdapter(RefreshChatAdapter);
				this.chatadapterrefreshcount++;
			}
			this.listView.RequestFocus();
		}
		/// <summary>
		/// Attachments are offered only in one-to-one chats whose peer client version is at least
		/// REL_2_0. Group chats always hide the button.
		/// </summary>
		private void CheckAttachmentAvaialability()
		{
			if (us!=null && us.clientversion>=ClientVersions.REL_2_0)
				buttonattachment.Visibility=ViewStates.Visible;
			else
				buttonattachment.Visibility=ViewStates.Gone;
		}

		/// <summary>
		/// Scrolls to the last entry of CurrentMessages.cre.CurrentMessages after a send completes.
		/// </summary>
		private void SendMessageCallBack(Message mess)
		{
			RefreshChatAdapter(CurrentMessages.cre.CurrentMessages.Count-1);
		}

        /// <summary>
        /// Clears the current chat user ids in ConfClass and detaches the adapter refresh handler
        /// if it is attached.
        /// </summary>
        protected override void OnStop()
        {
            base.OnStop();
            ConfClass.currentchatuser = string.Empty;
			ConfClass.currentchatuserid = string.Empty;
			if ((chatadapter!=null)&&(this.chatadapterrefreshcount>0))
			{
				// Removing a freshly created delegate works because C# delegate equality compares
				// the target and method, not the instance.
				chatadapter.refreshadaptercallback -= new ChatAdapter.RefreshAdapter(RefreshChatAdapter);
				this.chatadapterrefreshcount--;
			}
        }

		protected override void OnResume ()
		{
			base.OnResume ();

			if (ActionBar!=null)
				ActionBar.SetBackgroundDrawable(LayoutHelper.viewbackgrounddrawable);
			
			if ((chatadapter!=null)&&(this.chatadapterrefreshcount<1))
			{
				chatadapter.refreshadaptercallback += new ChatAdapter.RefreshAdapter(RefreshChatAdapter);
				this.chatadapterrefreshcount++;
			}
			
			if (!started)
				started = true;
			else
				RefreshChatAdapter(currentindex);
			
			// Focus goes to a hidden edit whose InputType is Null, so editTextChat does not take
			// focus when the screen resumes.
			editInvisibleFocusHolder.InputType=Android.Text.InputTypes.Null;
			editInvisibleFocusHolder.RequestFocus();
			// Paired with the removal in OnPause, so message indications are handled only while
			// the activity is in the foreground.
			StatusDataHandler.onMessageIndicationReceived += new StatusDataHandler.MessageIndicationReceived(MessageIndicationReceived);
			
			if (chatadapter != null)
			chatadapter.OnResume();
			
		}
		
		protected override void OnPause ()
		{
			base.OnPause ();
			if ((chatadapter!=null)&&(this.chatadapterrefreshcount>0))
			{
				chatadapter.refreshadaptercallback -= new ChatAdapter.RefreshAdapter(RefreshChatAdapter);
				this.chatadapterrefreshcount--;
				chatadapter.OnPause();
			}
			StatusDataHandler.onMessageIndicationReceived -= new StatusDataHandler.MessageIndicationReceived(MessageIndicationReceived);
		}
		
		protected override void OnDestroy()
		{
			base.OnDestroy();
			ConfClass.refreshadaptercallback -= new ConfClass.RefreshAdapter(refreshChatAdapter);
			ConfClass.sendmessagecallback -= new ConfClass.SendMessageCallBack(SendMessageCallBack);
			this.listView.ItemClick-= ItemClicked;
			
			
		}	
		/// <summary>
		/// Only one-to-one chats react to indications; group chats ignore them here. The newest
		/// messages are reloaded when the indication concerns the open peer (by userid or
		/// MainUserId) or the local user.
		/// </summary>
		private void MessageIndicationReceived(UserStatus userstatus, int index)
		{
			if (us != null)
			{
				if (userstatus.userid.Equals(us.userid) || userstatus.MainUserId.Equals(us.MainUserId) || userstatus.userid.Equals(StatusDataHandler.myuserstatus.userid) || userstatus.MainUserId.Equals(StatusDataHandler.myuserstatus.MainUserId))
				{
				RunOnUiThread(()=>
				              {
					LoadMessages(-1);
					chatadapter.NotifyDataSetChanged();
				});
				}
			}
		}

		/// <summary>
		/// Returns the spinner position of the open conversation, matching group entries by groupid
		/// or user entries by userid. If no entry matches, a new ChatItem (named "Unknown" for a
		/// group) is appended to both the list and the adapter, and its last index is returned.
		/// </summary>
		private int getSelectedChatItemIndex()
		{
			int c=0;
			bool found=false;
			
			if (us == null)
			{
				foreach (ChatItem ci in chatgroupsarray)
				{
					if (ci.groupid == chatgroup)
					{
						found=true;
						break;
					}
					c++;
				}
			}
			else
			{
				foreach (ChatItem ci in chatgroupsarray)
				{
					if ((ci.us != null) && (ci.us.userid==us.userid))
					{
						found=true;
						break;
					}
					c++;
				}
			}
			if (found)
				return c;
			else
			{
				string chatname="Unknown";
				if (us != null)
					chatname=us.Name;
				ChatItem ci = new ChatItem(chatname,(us!=null)?0:chatgroup,us);
				chatgroupsarray.Add(ci);
				chatGroupAdapter.Add(ci);
				chatGroupAdapter.NotifyDataSetChanged();
				return chatgroupsarray.Count-1;
			}
			
		}
		/// <summary>
		/// Rebuilds the adapter for the current us/chatgroup pair, updates the action bar and
		/// attachment button, loads messages and syncs the spinner. AddPeople, the spinner handler
		/// and OnCreate all depend on this order.
		/// </summary>
		private void SetCurrentChatSession()
		{
			if (us == null)
			{
				chatadapter = new ChatAdapter(this, chatgroup);
				groups.Visibility = ViewStates.Visible;
				
				string errmsg="";
				string groupnames="";
				// A null result shows errmsg but does not stop the setup. groupnames becomes the
				// action bar subtitle.
				groupusers = ConfClass.GetMessageGroupUserStatusesById(chatgroup, 8, out groupnames, out errmsg);
				if (groupusers==null)
				{
					MessageBox.Show(this, errmsg);
				}
				
				if (ActionBar != null)
					ActionBar.Subtitle = groupnames;
				groups.Visibility = ViewStates.Visible;


			}
			else
			{
				chatadapter = new ChatAdapter (this, us.userid, us.MainUserId);
				string resname = AvailableTypes.AvailableTypeImages(us.Available.ToInt(), 5, us.dialing.ToInt());
				int resid = CybebexRes.getResId(resname, this, "drawable");
								if (ActionBar!=null)
									ActionBar.Subtitle= us.Name;
				groups.Visibility = ViewStates.Gone;
				
			}

			CheckAttachmentAvaialability();
			this.listView.Adapter = chatadapter;
			

			this.listView.Scroll +=delegate 
			{
				if ((listView.ChildCount>0)&&((listView.GetChildAt(0).Top)==0))
				{
				}
				
			};
			Setlogo(false);
			// Full history (ConfClass.HistoryMessages) is requested only when nothing is waiting
			// for the peer and the new adapter is empty. Every other case passes -1.
			if ((us == null || us.messageswaiting.ToInt() == 0) && (chatadapter.Count==0))
			{
				LoadMessages(ConfClass.HistoryMessages);
			}
			else
			{
				LoadMessages(-1);
			}
			chatadapter.NotifyDataSetChanged();
			// Selecting the entry may append it to the spinner through getSelectedChatItemIndex
			// when the conversation is new, such as a group just created by AddPeople.
			currentchatname.SetSelection(getSelectedChatItemIndex());
		}

		private void ProgressBar(bool visible)
		{ 
			
			
			if (visible)
			{
				_progressbar.Visibility = ViewStates.Visible;
				_progressbar.Activated = true;
			}
			else
			{
				_progressbar.Visibility = ViewStates.Gone;
				_progressbar.Activated = false;
			}
		}

		/// <summary>
		/// loading=true shows the animation drawable, resolved against AndroidHelpers.mainactivity.
		/// false restores the chat bubbles icon.
		/// </summary>
		public void Setlogo(bool loading)
		{
			if (ActionBar!=null)
			{
			int resid=0;
			if (!loading)
				resid = CybebexRes.getResId("chatbubbles", this, CybebexRes.ResourceTypes.drawable);
			else
				resid = CybebexRes.getResId("activityanim", AndroidHelpers.mainactivity, CybebexRes.ResourceTypes.drawable);
	                    
			ActionBar.Title = "chat".translate();
			ActionBar.SetLogo(resid);
			}
		}

        /// <summary>
        /// Group chats use "g" plus the group id as the user id; group 12 becomes "g12".
        /// SetChatSourceDbid gets the group flag, and the loading logo stays until
        /// RefreshChatAdapter resets it.
        /// </summary>
        public void LoadMessages(int antal = -1)
        {
            RunOnUiThread(() =>
				{
				Setlogo (true);
				});
			string userid;
			if (us!=null)
				userid=us.userid;
			else
				userid="g"+chatgroup;
			int dbid = ConfClass.SetChatSourceDbid(us == null, userid, chatgroup);
			ConfClass.LoadMessages(userid, dbid, antal, "");
        }

		/// <summary>
		/// This wrapper is the handler registered on ConfClass.refreshadaptercallback in OnCreate
		/// and removed in OnDestroy.
		/// </summary>
		public void refreshChatAdapter(int index)
		{
			RefreshChatAdapter(index);
		}



		/// <summary>
		/// Runs entirely on the UI thread. It reloads the adapter, then scrolls to index, where -1
		/// means the last item; with 5 items, -1 scrolls to position 4.
		/// </summary>
		public void RefreshChatAdapter(int index)
		{
			RunOnUiThread(()=>
				          {
				Setlogo (false);
                Logging.WriteLogEntry("Chat RefreshChatAdapter index: " + index, 0, true);
				                chatadapter.ReloadMessages(null, index,false);
				                chatadapter.NotifyDataSetChanged();
				                if (_progressbar != null)
				                    _progressbar.Visibility = ViewStates.Gone;
				if (index != -1)
					listView.SmoothScrollToPosition(index);
				                else
				listView.SmoothScrollToPosition(chatadapter.Count - 1);
			});

		}


		/// <summary>
		/// Replaces the members of the current group while keeping its id and name. A failure shows
		/// errmsg on the UI thread.
		/// </summary>
		public void UpdateMessageGroup(TeltaLix.OrderedDictionary<string, UserStatus> chatusers)
		{
			string errmsg="";
			MessageGroup mg = ConfClass.GetMessageGroupById(chatgroup);
			if (!ConfClass.UpdateMessageGroup(chatusers, mg.groupid, mg.GroupName, ref errmsg))
			{
				((Activity)this.context).RunOnUiThread(() =>
				                                       {
					MessageBox.Show(this.context, errmsg);
				});
				return;
			}
		}


		/// <summary>
		/// In a group chat, only new MainUserIds are merged into the group, skipping users whose
		/// userid or MainUserId is already listed, before the update is sent. In a one-to-one chat,
		/// the peer joins the selection, and an existing group with exactly those users is reused
		/// or a new one is created. Both paths end by switching the screen to that group.
		/// </summary>
		public void AddPeople(TeltaLix.OrderedDictionary<string, UserStatus> chatusers)
		{
			int groupid=0;
			string errmsg="";
			
			MessageGroup mg=null;
			if (us == null)
			{
				mg = ConfClass.GetMessageGroupById(chatgroup);
				if (mg==null)
				{
					MessageBox.Show(this,"Invalid chatgroup");
					return;
				}
				if (mg.userides==null)
					mg.userides=new List<string>();
				foreach (UserStatus us in chatusers.Values)
				{
					if (!mg.userides.Contains(us.userid)&&!mg.userides.Contains(us.MainUserId))
						mg.userides.Add(us.MainUserId);
				}
				
				if (!ConfClass.UpdateMessageGroup(chatusers, mg.groupid, mg.GroupName, ref errmsg))
				{
					RunOnUiThread(()=>
					              {
						MessageBox.Show(this.context, errmsg);
					});
					return;
				}
				RunOnUiThread(()=>
				              {
					MessageBox.Show(this.context,  mg.GroupName+" Updated");
				});
			}
			else
			{
				// Rejects a selection that already contains the peer's MainUserId.
				if (chatusers.ContainsKey(us.MainUserId))
				{
					MessageBox.Show(this,"You cannot add yourself in a chatgroup");
					return;
				}
				
				chatusers.Add(us.MainUserId, us);
				mg = ConfClass.GetMessageGroupByUsers(chatusers);
				if (mg==null)
				{
					string groupname = ConfClass.GetGroupNameFromUsers(chatusers);
					if (!ConfClass.CreateMessageGroup(chatusers, groupname, ref groupid, ref errmsg))
					{
						RunOnUiThread(()=>
						              {
							MessageBox.Show(this.context, errmsg);
						});
						return;
					}
					
					// Builds the MessageGroup object locally from the created id, name and users,
					// so mg.groupid is available for the switch below.
					if (ConfClass.messagegroups==null)
						ConfClass.messagegroups=new List<MessageGroup>();
					mg=new MessageGroup();
					mg.GroupName=groupname;
					mg.groupid=groupid;
					if ((chatusers!=null)&&(chatusers.Count>0))
					{
						mg.userides=chatusers.Keys.ToList();
						mg.userstatuses=chatusers.Values.ToList();
					}
							                    
					RunOnUiThread(()=>
					              {
						MessageBox.Show(this.context, groupname+" Created");
					});
				}
			}
			// Clearing us turns the session into a group chat before SetCurrentChatSession
			// rebuilds it.
			us = null;
			chatgroup=mg.groupid;
			SetCurrentChatSession();
			
		}

		/// <summary>
		/// Only Result.Ok is handled. The two picker request codes return early; every other code
		/// falls through to AttachmentHelper. Multiple picks arrive through the static
		/// ContactPicker.usersselected, not the intent.
		/// </summary>
		protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
		{
			base.OnActivityResult (requestCode, resultCode, data);
			if (resultCode == Result.Ok)
			{
				switch (requestCode) {
				case LayoutHelper.GUIRequestCodes.ContactPicker:
					{
						string col=data.GetStringExtra("collegueposition");
						string multi=data.GetStringExtra("collegusemultiple");
						if (col!=null)
						{
							int colint=data.GetStringExtra("collegueposition").ToInt();
							UserStatus newcollegue = Collegues.contactpickeradapter.GetItemAtPosition(colint);
							MessageBox.Show(context, "Add "+newcollegue.Name);
						}
						else
						if (multi!=null)
						{
							if ((ContactPicker.usersselected!=null)&&(ContactPicker.usersselected.Count>0))
							{
								MessageBox.Show(context, ContactPicker.usersselected.Count.ToString());
								AddPeople(ContactPicker.usersselected);
							}
						}
					}
					return;	
					case LayoutHelper.GUIRequestCodes.EditMessageGroup:
					{
						if ((ContactPicker.usersselected!=null)&&(ContactPicker.usersselected.Count>0))
						{
							UpdateMessageGroup(ContactPicker.usersselected);
						}
					}
					return;
				}
				AttachmentHelper.CheckAttachmentResult(requestCode, data, context, us, chatgroup);

			}
    }

		public void uploadprogress(int bytes)
		{
		}
        protected void OnMessageClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            Message m = CurrentMessages.cre.CurrentSortedMessages[e.Position];
            MessageBox.Show(this, m.chText);
        }

		/// <summary>
		/// e.Position indexes CurrentMessages.cre.CurrentSortedMessages. Errored messages open a
		/// retry/state popup, messages still sending or receiving are ignored, location attachments
		/// open the map, and anything else opens PopupView through its static fields.
		/// </summary>
		public void ItemClicked(object sender, Android.Widget.AdapterView.ItemClickEventArgs e)
        {		
            Message m = CurrentMessages.cre.CurrentSortedMessages[e.Position];
            Chat.currentindex = e.Position;
			string errmsg = string.Empty;
			if (ConfClass.MessageStateError(m, ref errmsg))
			{
				MessagePopup.ShowMessagePopup(this, m, currentindex);
				return;
			}
			if (ConfClass.MessageSendingOrReceiving(m))
                return;

            if (m.attachmenttype == AttachmentTypes.LOCATION)
            {
                Intent map = new Intent(this.context, typeof(ColleguesAllMap));
                ColleguesAllMap.vstatus = us;
                ((Activity)this.context).RunOnUiThread(() => { (this.context as Activity).StartActivity(map); });
                return;
            }
            Intent myIntent;
            myIntent = new Intent(this, typeof(PopupView));
            PopupView.row = e.Position;
			PopupView.userstatussender=us;
            PopupView.mess=m;
            (this.context as Activity).StartActivity(myIntent);
        }

	}
}
