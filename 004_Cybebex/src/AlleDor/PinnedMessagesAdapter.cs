/*
 * Adapts the pinned-message list from ConfClass.GetMyPinnedMessages to a list view. UpdateItems
 * reloads the list for a search text and raises refreshadaptercallback, which the owning screen
 * uses to redraw. For each row, GetView shows the other party's name and either an attached image
 * or that person's status picture, along with the message text or file path.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;

using Android.Graphics.Drawables;

using static TeltaLix.MobComm;
using Java.Lang;
using Newtonsoft.Json;

using Cybebex;
using System.Runtime.CompilerServices;

using GartaTec;

using Android.Graphics;

namespace AlleDor
{
	public class PinnedMessagesAdapter : BaseAdapter<Message>, TeltaLix.ICybebexDataSoource
	{
		Context context;
		public delegate void RefreshAdapter();
		/// <summary>
		/// The adapter does not redraw itself; whoever subscribes must call NotifyDataSetChanged,
		/// on the UI thread.
		/// </summary>
		public event RefreshAdapter refreshadaptercallback;

		public string SearchText = string.Empty;

		public List<Message> items = new List<Message>();
		public PinnedMessagesAdapter (Context context) 
		{
			this.context = context;

			UpdateItems (SearchText);
		}

		public void OnResume ()
		{
		}

		public void OnPause ()
		{
		}

		private void MyUserStatusReceived(UserStatus us){
			
			UpdateItems (SearchText);
		}


		/// <summary>
		/// Empties the old list and then replaces it with a new one from ConfClass. The search text
		/// is remembered for later reloads.
		/// </summary>
		public void UpdateItems(string _SearchText){
			SearchText = _SearchText;

			items.Clear ();

			items = ConfClass.GetMyPinnedMessages (SearchText);

			if (refreshadaptercallback != null) {
				refreshadaptercallback ();
			}

			//notifyDataSetChanged  should only be called on UI thread!
		}


		public override long GetItemId (int position)
		{
			return position;
		}
		public override Message this [int position]
		{
			get {
				return items [position];
			}
		}
		public override int Count
		{
			get {
				if (items == null) {
					return 0;
				} else {
					
					return items.Count;
				}
			}
		}

		public override View GetView (int position, View convertView, ViewGroup parent)
		{
			View row = convertView;
			try {
				var item = items [position];

				if (row == null) {
					row = ((Android.App.Activity)context).LayoutInflater.Inflate (CybebexRes.getResId ("PinnedMessagesRow", context, CybebexRes.ResourceTypes.layout), null);
				}

				TextView chfromText = row.FindViewById <TextView> (CybebexRes.getResId ("chatfrom", context, CybebexRes.ResourceTypes.id));
				TextView chatText = row.FindViewById <TextView> (CybebexRes.getResId ("chattext", context, CybebexRes.ResourceTypes.id));
				ImageView UserImage = row.FindViewById <ImageView> (CybebexRes.getResId ("chatimage", context, CybebexRes.ResourceTypes.id));
				LinearLayout statusline = row.FindViewById <LinearLayout> (CybebexRes.getResId ("statusline", context, CybebexRes.ResourceTypes.id));

				// Me marks the user's own messages. For those, the recipient's name and user id
				// are shown instead of the sender's.
				bool itsme = item.Me;

				if (chfromText != null) {
					if (!itsme) {
						chfromText.Text = item.chnamefrom;
					}
					else {
						chfromText.Text = item.chnameto;
					}

				}

				// An attachment whose bytes are available locally is shown as the picture, with
				// its file path as the text.
				if (item.attachmentid > 0 && item.localattachment != null) {
					UserImage.SetImageBitmap (BitmapHelpers.FromByteArray(item.localattachment));

					chatText.Text = item.localfilepath;
				} else {
					// USERSTATUS ICON
					string userid ="";

					if (!itsme) {
						userid = item.chuseridfrom;
					} else {
						userid = item.chuserid;
					}

					UserStatus us = null;
					if (StatusDataHandler.colleguesstatus != null) {
						// The status of the other party is looked up. When it is not found, the
						// default user icon is shown.
						us = StatusDataHandler.colleguesstatus.GetStatusByUserid (userid, true, true);
					}
					if (us != null) {
						AndroidHelpers.SetUserStatusPic (context, us,
							UserImage,
							statusline,
							0, 
							0,
							false,
							false,
							false);
					}
					else {
						UserImage.SetImageResource(CybebexRes.getResId("user", context, CybebexRes.ResourceTypes.drawable));
					}
					
					if (item.attachmentid > 0) {
						chatText.Text = item.localfilepath;
					} else {
						// Plain messages store their text in hex form, and it is converted back
						// for display.
						chatText.Text = item.chText.FromHex ();
					}

				}

			} catch (System.Exception e) {
				Logging.WriteLogEntry(e, "Exception in get pinned conversations ", (int)Logging.LogType.ERROR, true);
			}

			return row;
		}



		/// <summary>
		/// Compares by userid only; returns true on the first colleague whose id matches.
		/// </summary>
		public bool UserExists(UserStatus usin)
		{
			bool found = false;
			foreach (UserStatus otter in StatusDataHandler.colleguesstatus)
			{
				if (otter.userid.Equals (usin.userid)) {
					found = true;
					break;
				}
			}
			return found;
		}
	}
}
