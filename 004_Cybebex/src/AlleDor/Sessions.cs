/*
 * Shows the signed-in user's sessions in a swipeable list and turns taps and swipe actions into
 * session changes. OnCreateView takes the user status held by StatusDataHandler and hands it to a
 * SessionsAdapter. It also subscribes UpdateStatus, so later status pushes swap in the new status
 * and rebuild the rows on the UI thread. Opening a row's swipe registers SwipeActionClicked for
 * that position. Its actions either just close the row or, after a yes/no prompt, ask ConfClass to
 * set the user's state in that session. Tapping a row opens a lone-worker activity or a Hunting
 * fragment, chosen by session type; the Hunting fragment lives in a static field and is shown
 * again on each resume until ShouldDisposeFragment is set.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.App;
using System.Linq;
using Newtonsoft.Json;
using GartaTec;
using Android.Net;
using Android.Webkit;
using TeltaLix;
using Cybebex;
using FortySevenDeg.SwipeListView;
using Android.Widget;
using static TeltaLix.MobComm;

namespace AlleDor
{
	[Activity(Label = "Sessions")]
	public class Sessions : Fragment
	{
		public enum Menu { ToggleSessionListen = 303 }
		/// <summary>
		/// Width in dp that OnCreateView converts to pixels in leftoffset and passes as the swipe
		/// list's right offset; the left offset stays 0.
		/// </summary>
		public static int leftoffsetdp = 250;

		/// <summary>
		/// Static, so the Hunting fragment outlives this fragment's view; StartHunting builds one
		/// only when this is null, and OnResume shows it again.
		/// </summary>
		public static Fragment activeFragment;

		public static float leftoffset;
		/// <summary>
		/// When true, the next OnResume disposes activeFragment, sets it to null and puts this flag
		/// back to false.
		/// </summary>
		public static bool ShouldDisposeFragment = false;

		private SessionsAdapter sessionadapter;

		private ListView listviewHuntGroups;

		/// <summary>
		/// Static status whose sessions seed the adapter, read from StatusDataHandler.myuserstatus
		/// in OnCreateView; UpdateStatus changes the adapter's copy, not this field.
		/// </summary>
		public static TeltaLix.MobComm.UserStatus us;
		public bool mystatus;

		/// <summary>
		/// Points to the most recently created Sessions fragment, set in OnCreateView.
		/// </summary>
		public static Sessions Instance;

		private Android.Content.Context context;

		private SwipeListView listView;

	    public override Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container,
            Bundle savedInstanceState)
		{
			base.OnCreateView(inflater, container, savedInstanceState);
	        var myView = inflater.Inflate(CybebexRes.getResId("Sessions", inflater.Context, CybebexRes.ResourceTypes.layout),
                container, false);
			myView.SetBackgroundColor(LayoutHelper.GetColor(ColorTypes.ViewBackGround));
			Instance = this;
			context = myView.Context;

			int dist10 = LayoutHelper.FromDp(context, 50);

			int c15 = LayoutHelper.FromSp(context, 15);

			mystatus = true;


			// Whichever StatusDataHandler event is subscribed here, OnDestroyView removes both, so
			// the subscription lasts only while the view exists.
			if (mystatus)
			{
				us = StatusDataHandler.myuserstatus;
				StatusDataHandler.onMyUserStatusReceived += UpdateStatus;
			}
			else
			{
				StatusDataHandler.onUserStatusReceived += UpdateStatus;
			}

			// The adapter copies the sessions at construction; a null us leaves the list empty
			// until UpdateStatus brings a status.
			sessionadapter = new SessionsAdapter((Activity)context, us);

			listView = myView.FindViewById<SwipeListView>(CybebexRes.getResId("mlistview", context, CybebexRes.ResourceTypes.id));
	        listView.SetBackgroundColor(LayoutHelper.GetColor(ColorTypes.ViewBackGround));
			listView.BackViewClicked += HandleBackViewClicked;

		    listView.ChoiceMode = ChoiceMode.Single;
			leftoffset = LayoutHelper.FromDp(context, leftoffsetdp);
			listView.SetOffsetRight(leftoffset);
			listView.SetOffsetLeft(0);

			listView.Clickable = true;
			listView.Focusable = true;
			listView.FocusableInTouchMode = true;

	        listView.SetBackgroundColor(LayoutHelper.GetColor(ColorTypes.ViewBackGround2));
			listView.LastItemListed += (object sender, EventArgs e) =>
			{
				Logging.WriteLogEntry("LastItemListed");
			};

			listView.ItemOpenStarted += ItemOpenStarted;
			listView.ItemCloseStarted += ItemCloseStarted;

			LayoutHelper.SetListViewDivider(context, listView);
	        var mainLayout =
	            myView.FindViewById<LinearLayout>(CybebexRes.getResId("mainlayout", context, CybebexRes.ResourceTypes.id));
	        mainLayout.SetBackgroundColor(LayoutHelper.GetColor(ColorTypes.ViewBackGround));

			// Taps reach HandleListClick both through ItemClick and through FrontViewClicked,
			// which also checks the row first.
			listView.Adapter = (sessionadapter);

			listView.ItemClick += OnListItemDownloadDemoClick;

			listView.FrontViewClicked += HandleFrontViewClicked;

			return myView;
		}

		/// <summary>
		/// Closes any other open row first, then registers the swipe callback again with e.Position
		/// so actions address the row being opened; the shared event is reset while a row is open.
		/// </summary>
		void ItemOpenStarted(object sender, FortySevenDeg.SwipeListView.SwipeListViewOpenStartedEventArgs e)
		{
			Logging.WriteLogEntry("ItemOpenStarted");
			listView.CloseOpenedItems();
			LayoutHelper.RemoveSwipeCallBack(SwipeActionClicked);
			LayoutHelper.SetupSwipeCallBack(SwipeActionClicked, e.Position);
			ConfClass.mre_UpdateStatusRow.Reset();
		}

		/// <summary>
		/// Removes the swipe callback and sets the shared event again, undoing what ItemOpenStarted
		/// did.
		/// </summary>
		void ItemCloseStarted(object sender, FortySevenDeg.SwipeListView.SwipeListViewCloseStartedEventArgs e)
		{
			Logging.WriteLogEntry("Closed");
			LayoutHelper.RemoveSwipeCallBack(SwipeActionClicked);
			ConfClass.mre_UpdateStatusRow.Set();
		}

		/// <summary>
		/// ChildCount covers only the rows currently laid out, so the pressed and selected flags
		/// are cleared on visible rows alone; choices are cleared for the whole list.
		/// </summary>
		void SetListViewNoitemselected()
		{
			listView.ClearChoices();
			for (int i = 0; i < listView.ChildCount; i++)
			{
				listView.GetChildAt(i).Selected = false;
				listView.GetChildAt(i).Pressed = false;
				listView.GetChildAt(i).RefreshDrawableState();
			}
			listView.RequestLayout();
			listView.RequestFocus();

			ConfClass.mre_UpdateStatusRow.Set();
		}

		void BackViewClicked(object sender, SwipeListViewClickedEventArgs e)
		{
			Logging.WriteLogEntry("Backviewclicked");
			listView.CloseOpenedItems();
		}

		/// <summary>
		/// Unregisters the swipe callback before animating the row shut and unchecking it, then
		/// sets the shared event as ItemCloseStarted does.
		/// </summary>
		void CloseAndRemoveSwipe(int position)
		{
			LayoutHelper.RemoveSwipeCallBack(SwipeActionClicked);
			listView.CloseAnimate(position);
			listView.SetItemChecked(position, false);
			ConfClass.mre_UpdateStatusRow.Set();
		}

		/// <summary>
		/// Receives an action type and row position through LayoutHelper's swipe callback; position
		/// indexes sessionadapter.sessions directly, so it must lie within the current list.
		/// </summary>
		void SwipeActionClicked(int type, int position)
		{
			var res = true;
			string errmsg = string.Empty;


		    var sessr = sessionadapter.sessions[position];

			switch (type)
			{
			// Type 10 only closes the row.
			case 10:
				CloseAndRemoveSwipe(position);
				break;

			// Type 36 asks to leave and on yes sets the user's state in the session to 2; type 37
			// below does the same with state 1, and a no does nothing.
			case 36:
				var msg = "leavesession".translate() + " " + sessr.SessionDesc + "?";
				MessageBox.YesNo(AndroidHelpers.mainactivity, AndroidHelpers.mainactivity.LayoutInflater, delegate
				{
					ConfClass.SetUserSessionUserState(sessr.SessionId, 2, 
                        delegate(UserStatus userstatus)
					{
						// Only a non-null response that is not exactly "OK" is toasted; a null
						// status or null response passes silently.
						if (userstatus != null && userstatus.response != null && !userstatus.response.Equals(HandlereqResp.OK))
						{
							MessageBox.Toasta(context, userstatus.response);
						}
					});
					// These steps run right after the request is made, not in its callback, so the
					// rebuilt rows show whatever the adapter's status holds at that moment.
					CloseAndRemoveSwipe(position);
					sessionadapter.UpdateSessionItems();
					refreshadapter();
					listView.RefreshDrawableState();
				}, delegate
				{
				}, msg, "ute24");
				break;

			case 37:
				var msg1 = "acceptsession".translate() + " " + sessr.SessionDesc + "?";
				MessageBox.YesNo(AndroidHelpers.mainactivity, AndroidHelpers.mainactivity.LayoutInflater, delegate
				{
					ConfClass.SetUserSessionUserState(sessr.SessionId, 1,
                        delegate(UserStatus userstatus)
					
                        {
						if (userstatus != null && userstatus.response != null && !userstatus.response.Equals(HandlereqResp.OK))
						{
							MessageBox.Toasta(context, userstatus.response);
						}
					});
					CloseAndRemoveSwipe(position);
					sessionadapter.UpdateSessionItems();
					refreshadapter();
					listView.RefreshDrawableState();
				}, delegate
				{
				}, msg1, "ute24");
				break;

			// Any other type closes the row and sets res to false, the only path that shows the
			// error box below.
			default:
				CloseAndRemoveSwipe(position);

				errmsg = "Unknonw swipeaction";
				res = false;
				break;
			}

			if (!res)
			{
				MRunOnUiThread.Run((Activity)context, delegate
				{
					MessageBox.Show(context, errmsg);
				}, "MessageOverviewAdapter SwipeActionClicked", true);
			}
			listView.RefreshDrawableState();
		}

		void HandleSessionViewEnded()
		{
		}

		/// <summary>
		/// Posts NotifyDataSetChanged to the UI thread; the inner catch logs failures of the notify
		/// and the outer one failures of posting, so nothing is rethrown to the caller.
		/// </summary>
		void refreshadapter()
		{
		    try
		    {
                MRunOnUiThread.Run((Activity)context, () =>
                {
                    try
                    {
                        sessionadapter.NotifyDataSetChanged();
                    }
                    catch (Exception ex)
                    {
                        Logging.WriteLogEntry(ex, "MessagesOverview refreshadapter messoverviewadapter.NotifyDataSetChanged()");
                    }
                }, "MessagesOverview refreshadapter messoverviewadapter.NotifyDataSetChanged()", true);
            }
		    catch (Exception ex)
		    {
                Logging.WriteLogEntry(ex, "MessagesOverview refreshadapter");
            }
		}

		private void HandleFrontViewClicked(object sender, SwipeListViewClickedEventArgs e)
		{
            listView.SetItemChecked(e.Position, true);

			HandleListClick(e.Position);
		}

	    /// <summary>
	    /// Session type 1 opens the lone-worker activity and type 2 the Hunting fragment; any other
	    /// type is ignored.
	    /// </summary>
	    private void HandleListClick(int position)
	    {
	        var sess = sessionadapter.sessions[position];
	        var sessionType = sess.SessionType;
	        switch (sessionType)
	        {
                    
	            case 1:
	                StartLoneWorker(sess);
	                break;
	            case 2:

	                StartHunting(sess);
	                break;
	            default:
	                break;
	        }
	    }

	    /// <summary>
	    /// Starts LoneWorkerSession from the hosting Activity; the intent carries no session data.
	    /// </summary>
	    private void StartLoneWorker(MSession sess)
	    {
	        var intent = new Intent(Activity, typeof(LoneWorkerSession));
	        Activity.StartActivity(intent);
	    }

	    /// <summary>
	    /// Asks for user state 1 first unless the user already has it, without waiting for the
	    /// reply, then shows the Hunting fragment; a fragment already held in activeFragment is
	    /// shown as it is.
	    /// </summary>
	    void StartHunting(MSession sess)
		{
			if (sess.SessionUserState != 1)
			{
			    ConfClass.SetUserSessionUserState(sess.SessionId, 1,
			        delegate(UserStatus userstatus)

			        {
			            if (userstatus != null && userstatus.response != null &&
			                !userstatus.response.Equals(HandlereqResp.OK))
			            {
			                MessageBox.Toasta(context, userstatus.response);
			            }
			        });
			}

			MainActivityHelper.mainFunctionActive = true;

			if (activeFragment == null)
			{
			    activeFragment = new Hunting(sess, HandleSessionViewEnded, 14);
			}

			StartActiveFragment();
		}

		/// <summary>
		/// Swaps activeFragment into fragmentContainer and pushes the swap on the back stack, so
		/// Back returns to this list.
		/// </summary>
		void StartActiveFragment()
		{
			if (activeFragment != null)
			{
				using (var transaction = FragmentManager.BeginTransaction())
				{
					transaction.Replace(CybebexRes.getResId("fragmentContainer", context, CybebexRes.ResourceTypes.id),
						activeFragment);
					transaction.AddToBackStack(null);
					// CommitAllowingStateLoss lets this run after the activity saved its state,
					// where a plain Commit would throw, at the cost of the change not being kept
					// in that saved state.
					transaction.CommitAllowingStateLoss();
				}
			}
		}

		protected void OnListItemDownloadDemoClick(object sender, AdapterView.ItemClickEventArgs e)
		{
			HandleListClick(e.Position);
		}

		/// <summary>
		/// Tapping a row's back view closes every open row.
		/// </summary>
		private void HandleBackViewClicked(object sender, SwipeListViewClickedEventArgs e)
		{
			Logging.WriteLogEntry("HandleBackViewClicked");
			Logging.WriteLogEntry("Backviewclicked");
			listView.CloseOpenedItems();
		}

		void HandleDismissed(object sender, SwipeListViewDismissedEventArgs e)
		{
			foreach (int position in e.ReverseSortedPositions)
			{
				sessionadapter.RemoveView(position);
			}
		}

		/// <summary>
		/// Called from status events, possibly off the UI thread; the data swap and the notify are
		/// both posted to the UI thread.
		/// </summary>
		public void UpdateStatus(TeltaLix.MobComm.UserStatus us)
		{
			MRunOnUiThread.Run((Activity)context, () =>
			{
				// Replacing the adapter's status first is what makes UpdateSessionItems rebuild
				// from the new sessions.
				sessionadapter.us = us;
				sessionadapter.UpdateSessionItems();
				sessionadapter.NotifyDataSetChanged();
			}, "Sessions UpdateStatus", true);
		}

		public override void OnPause()
		{
			base.OnPause();
		}

		/// <summary>
		/// Both handlers are removed whichever was added; removing a handler that was never added
		/// does nothing.
		/// </summary>
		public override void OnDestroyView()
		{
			StatusDataHandler.onMyUserStatusReceived -= UpdateStatus;
			StatusDataHandler.onUserStatusReceived -= UpdateStatus;
			base.OnDestroyView();
		}

		/// <summary>
		/// Re-applies the day or night theme, then either disposes the held fragment, when
		/// ShouldDisposeFragment asks for it, or shows it again.
		/// </summary>
		public override void OnResume()
		{
			base.OnResume();

			LayoutHelper.SetContextTheme(context, "AppThemeDay", "AppThemeNight");

			if (activeFragment != null)
			{
				if (ShouldDisposeFragment)
				{
					activeFragment.Dispose();
					activeFragment = null;
					ShouldDisposeFragment = false;
				}
				else
				{
					StartActiveFragment();
				}
			}
		}

		private void StatusDataHandler_datacallback(TeltaLix.MobComm.UserStatus us)
		{
		}
	}

	/// <summary>
	/// Row source for the swipe list, holding its own copy of the sessions from a UserStatus.
	/// </summary>
	public class SessionsAdapter : BaseAdapter<MSession>, ICybebexDataSoource
	{
		/// <summary>
		/// Stays null until a status with sessions arrives; Count reports 0 meanwhile.
		/// </summary>
		public MSessions sessions;

		public Activity context;

		public UserStatus us;
		public static string search = string.Empty;

		public bool itsme;
		public bool allgroups;

		public void OnResume()
		{
		}

		public void OnPause()
		{
		}

		/// <summary>
		/// A null status marks allgroups true and leaves itsme false; otherwise itsme tells whether
		/// the status's user id equals ConfClass.myuserid.
		/// </summary>
		public SessionsAdapter(Activity context, UserStatus _us)
		{
			this.context = context;
			this.us = _us;
			if (this.us != null)
			{
				this.itsme = this.us.userid.Equals(ConfClass.myuserid);
				this.allgroups = false;
			}
			else
			{
				this.allgroups = true;
			}

			this.UpdateSessionItems();
		}

		/// <summary>
		/// The id is just the position, so ids change when rows move.
		/// </summary>
		public override long GetItemId(int position)
		{
			return position;
		}

		public override MSession this[int position]
		{
			get { return this.sessions[position]; }
		}

		public override int Count
		{
			get { return this.sessions == null ? 0 : this.sessions.Count(); }
		}

		/// <summary>
		/// Rebuilds the list from us.Sessions; does nothing while us or its sessions are null, so earlier rows stay.
		/// </summary>
		public void UpdateSessionItems()
		{
			if (us != null && us.Sessions != null)
			{
				// The MSessions object is created once and refilled on later calls.
				if (sessions == null)
				{
					sessions = new MSessions();
				}

				sessions.ClearAndAdd(us.Sessions.ToList());
			}
		}

		public void RemoveView(int position)
		{
			NotifyDataSetChanged();
		}

		/// <summary>
		/// The parent is cast to SwipeListView, so this adapter only works inside one; each row is
		/// passed to its Recycle before being filled.
		/// </summary>
		public override View GetView(int position, View convertView, ViewGroup parent)
		{
            var view = convertView;
			if (this.sessions == null || sessions.Count < position)
			{
				return view;
			}

			var session = this.sessions.ElementAt(position);

			// Swipe setup and row height are applied only when a row is first inflated, so a
			// recycled row keeps the setup made with the session it was first built for.
			if (view == null)
			{
				view = context.LayoutInflater.Inflate(CybebexRes.getResId("SessionsRow", context, CybebexRes.ResourceTypes.layout), null);
			    LayoutHelper.SetupSwipeCell(context, view, CybebexSwipeItemTypes.Sessions, session);
				view.LayoutParameters = new AbsListView.LayoutParams(
					ViewGroup.LayoutParams.MatchParent,
					LayoutHelper.rowheight);
			}

			((SwipeListView)parent).Recycle(view, position);

			var name = view.FindViewById<TextView>(CybebexRes.getResId("sessionname", context, CybebexRes.ResourceTypes.id));
			name.Text = session.SessionDesc;

			var tvtype = view.FindViewById<TextView>(CybebexRes.getResId("sessiontype", context, CybebexRes.ResourceTypes.id));
			// The numeric state and user state become language keys through ToLangVar and are then
			// translated.
			tvtype.Text = SessionStates.ToLangVar(session.SessionState).translate();
            
		    var tvrole = view.FindViewById<TextView>(CybebexRes.getResId("sessionrole", context, CybebexRes.ResourceTypes.id));
		    tvrole.Text = SessionUserStates.ToLangVar(session.SessionUserState).translate();

			var msgnotification = view.FindViewById<TextView>(CybebexRes.getResId("totalmessages", context, CybebexRes.ResourceTypes.id));

			var icon = view.FindViewById<ImageView>(CybebexRes.getResId("sessionicon", context, CybebexRes.ResourceTypes.id));

			icon.SetImageResource(CybebexRes.getResId(SessionTypes.GetIcon(session.SessionType), context, CybebexRes.ResourceTypes.drawable));
		    
            // Only rows whose user state is 0 show the one-character marker; the others clear and
            // collapse it, so a recycled row doesn't keep it.
            if (session.SessionUserState == 0)
			{
				msgnotification.Visibility = ViewStates.Visible;
			    msgnotification.Text = char.ConvertFromUtf32(9733);
            }
			else
			{
				msgnotification.Text = string.Empty;
				msgnotification.Visibility = ViewStates.Gone;
			}

			return view;
		}

		void ViewSession(object sender, EventArgs e)
		{
			int tag = (int)((ImageView)sender).Tag;
			var mess = this.sessions.ElementAt(tag);
			if (mess != null)
			{
				switch (mess.SessionType)
				{
					case 1:
						break;

					case 2:
						break;
				}
			}
		}
	}
}
